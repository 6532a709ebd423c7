/*
 * Simulates an ad player: Show turns on this object and the ad image, raises onAdStartedEvent and
 * runs a coroutine that changes messageText on a timer. Buttons wired once in Start end the fake
 * ad. Quit and finish each hide it and raise onAdFinishedEvent, with IsCompletedView false or
 * true, and fail-to-load hides it and raises adPlayableEvent with false. Load stores a result that
 * AdLoaded returns, and forwards it through adPlayableEvent. The events are static, so their
 * subscribers hear any instance, and the placement given to Show is kept in id for the button
 * handlers.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class AdsTest : MonoBehaviour
{
    public Text messageText;
    public Image ads;
    public Button btnShow;
    public Button btnQuit;
    public Button btnFinish;
    public Button btnFailToLoad;

    public static event Action<AdPlacement> onAdStartedEvent;
    public static event Action<AdPlacement, AdEndedEventArgs> onAdFinishedEvent;
    public static event Action<AdPlacement, bool> adPlayableEvent;
    public static event Action onInitializeEvent;
    private AdPlacement id;
    /// <summary>
    /// Starts true, so AdLoaded reports true until Load stores another result.
    /// </summary>
    private bool isAdsLoaded = true;
    static UnityEngine.Events.UnityAction ue;
    void Start()
    {
        ads.gameObject.SetActive(false);
        // Start still finishes after this, so the listeners and the init event below are set up
        // even though the object is now hidden until Show.
        this.gameObject.SetActive(false);
        btnShow.onClick.AddListener(() =>
        {
        });
        btnQuit.onClick.AddListener(() =>
        {
            Hide();
            if (onAdFinishedEvent != null)
            {
                AdEndedEventArgs result = new AdEndedEventArgs();
                result.IsCompletedView = false;
                result.IsFailedToLoad = false;
                // Reported as 30 for both quit and finish, whatever time actually passed.
                result.TimeWatched = 30;
                result.WasCallToActionClicked = false;
                // id is the placement from the latest Show call, or the default value if Show
                // never ran.
                onAdFinishedEvent.Invoke(id, result);

            }
        });
        btnFinish.onClick.AddListener(() =>
        {
            Hide();
            if (onAdFinishedEvent != null)
            {
                AdEndedEventArgs result = new AdEndedEventArgs();
                result.IsCompletedView = true;
                result.IsFailedToLoad = false;
                result.TimeWatched = 30;
                result.WasCallToActionClicked = false;
                onAdFinishedEvent.Invoke(id, result);

            }
        });
        btnFailToLoad.onClick.AddListener(() =>
        {
            Hide();
            if (adPlayableEvent != null)
            {
                adPlayableEvent.Invoke(id, false);

            }
        });

        // Raised at the end of Start, after every button handler is in place.
        if (onInitializeEvent != null)
        {
            onInitializeEvent.Invoke();
        }
    }

    public void Load(AdPlacement id, bool susscess)
    {
        this.isAdsLoaded = susscess;
        if (adPlayableEvent != null)
        {
            adPlayableEvent.Invoke(id, susscess);

        }
    }

    public bool AdLoaded()
    {
        return isAdsLoaded;
    }
    void Hide()
    {
        ads.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }
    public void Show(AdPlacement id)
    {
        this.id = id;
        this.gameObject.SetActive(true);
        ads.gameObject.SetActive(true);
        if (onAdStartedEvent != null)
        {
            onAdStartedEvent.Invoke(id);
        }
        // The coroutine belongs to this object, so deactivating it in Hide stops any remaining
        // message changes.
        StartCoroutine(ShowMovie(id));
       

    }
    IEnumerator ShowMovie(AdPlacement id)
    {
        // Real-time waits ignore Time.timeScale: the three messages appear 1, 2.3 and 3.8 seconds
        // after Show, even while the game is paused.
        yield return new WaitForSecondsRealtime(1f);
        messageText.text = "ư... ư... ư...";
        yield return new WaitForSecondsRealtime(1.3f);
        messageText.text = "á... á... á...";
        yield return new WaitForSecondsRealtime(1.5f);
        messageText.text = "ớ... ớ... ớ...";

    }





}
