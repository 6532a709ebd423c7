/*
 * Gives menus shared back-key and home-key handling and a single notification overlay. Showing a
 * panel dims this menu and blocks its input; Escape or the OK button hides the panel and restores
 * the menu.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour
{
    protected CanvasGroup showingNotificationPanel;

    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so a held key runs each handler once.
        if (Input.GetKeyDown(KeyCode.Home))
        {
            onHomePressed();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onBackPressed();
        }
    }

    /// <summary>
    /// Returns true when it used the key to close the open notification panel, so overrides run
    /// their own handling only on false. Update ignores the result.
    /// </summary>
    public virtual bool onBackPressed()
    {
        if (showingNotificationPanel != null)
        {
            HideNotificationPanel(showingNotificationPanel);
            return true;
        }

        return false;
    }

    protected virtual void onHomePressed()
    {
    }

    /// <summary>
    /// Needs a CanvasGroup on this object. Only one panel is remembered, so showing a second
    /// replaces the reference and Escape hides just the latest.
    /// </summary>
    protected void ShowNotificationPanel(CanvasGroup notificationPanel)
    {
        GetComponent<CanvasGroup>().alpha = 0.3f;
        GetComponent<CanvasGroup>().interactable = GetComponent<CanvasGroup>().blocksRaycasts = false;

        notificationPanel.alpha = 1;
        notificationPanel.interactable = notificationPanel.blocksRaycasts = true;

        showingNotificationPanel = notificationPanel;
    }

    protected void HideNotificationPanel(CanvasGroup notificationPanel)
    {
        notificationPanel.alpha = 0;
        notificationPanel.interactable = notificationPanel.blocksRaycasts = false;

        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<CanvasGroup>().interactable = GetComponent<CanvasGroup>().blocksRaycasts = true;

        showingNotificationPanel = null;
    }

    public void NotificationOkButtonClickEvent(CanvasGroup notification)
    {
        HideNotificationPanel(notification);
    }
}
