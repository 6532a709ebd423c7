/*
 * Hides itself once the saved "first_time_purchase" value is above zero. Otherwise its button
 * opens the purchase dialog and logs the click with the selected stage and level and the source
 * string set on the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstTimePurchasePanel : MonoBehaviour
{
    public Button btnPurchase;
    public string source;

    // Use this for initialization
    void Start()
    {
        int status = PlayerPrefsManager.GetInt("first_time_purchase", 0);
        if (status > 0)
        {
            gameObject.SetActive(false);
            return;
        }
        btnPurchase.onClick.AddListener(ShowDialog);
    }

    /// <summary>
    /// Runs the same test as Start, so the panel can be hidden after Start once the saved value
    /// changes.
    /// </summary>
    public void Check()
    {
        int status = PlayerPrefsManager.GetInt("first_time_purchase", 0);
        if (status > 0)
        {
            gameObject.SetActive(false);
            return;
        }
    }

    public void ShowDialog()
    {
        PurchaseDialog.Show();
        Firebase.Analytics.Parameter[] parameters = new Firebase.Analytics.Parameter[]
        {
            new Firebase.Analytics.Parameter("current_level", string.Format("level_{0}_{1}",PlayerPrefsManager.GetSelectedStage(),PlayerPrefsManager.GetSelectedLevel())),
            new Firebase.Analytics.Parameter("source", source)
        };
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_FTP_BUTTON_CLICK, parameters);
    }
}
