using TMPro;
using UnityEngine;

/// <summary>
/// Small HUD notice of a ruby payment, e.g. "-5", that hides itself after autoHideDelay seconds.
/// </summary>
public class NotificationPaymentAutoHide : MonoBehaviour
{
    public TextMeshProUGUI paymentText;
    public float autoHideDelay = 2f;

    public void ShowPayment(int rubyCost)
    {
        paymentText.text = "-" + rubyCost;
        gameObject.SetActive(true);

        // A second payment while shown restarts the delay.
        CancelInvoke("Hide");
        Invoke("Hide", autoHideDelay);
    }

    /// <summary>
    /// Called by name through Invoke.
    /// </summary>
    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
