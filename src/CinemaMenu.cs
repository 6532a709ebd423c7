/*
 * Runs the rewarded movie screen. Show opens the menu and asks the ads controller to play a Cinema
 * placement ad, with this menu's handlers set as its start and completion callbacks. A fully
 * watched ad grants 300 golds; otherwise a notice explains why nothing was given. Either way, a
 * dialog whose buttons close the menu is shown. Each step sends an analytics event carrying the
 * parameters list built up so far.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System.Collections.Generic;

using Firebase.Analytics;

public class CinemaMenu : Menu<CinemaMenu>
{
	public Button buttonBack;

	#region UI_EVENT_HANDLES

	private static UnityAction onButtonPlayClicked;
    private static UnityAction onButtonCompleteClicked;
    private static UnityAction onButtonFailClicked;

	#endregion

    /// <summary>
    /// Entries are only ever appended, so each event carries every parameter added before it.
    /// </summary>
    private List<Parameter> parameters = new List<Parameter>();

    void Start()
    {
		if (buttonBack != null) 
        {
			buttonBack.onClick.AddListener (Hide);
		}
    }

    /// <summary>
    /// Shows the CinemaMenu
    /// </summary>
    public static void Show()
    {
		Open ();

        // StartMovie runs before the open event is sent, so that event already includes the gold,
        // ruby and reward values.
        Instance.StartMovie();

        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_CINEMA, Instance.parameters.ToArray());
    }

    void StartMovie()
    {
        // These are assignments, not additions, so these handlers replace any earlier ones on the
        // shared ads controller.
        Finder.Instance.adsController.OnAdCompleted = HandleOnMovieFinished;
        Finder.Instance.adsController.OnAdStarted = HandleOnMovieStarted;
        Finder.Instance.adsController.ShowAd(AdPlacement.Cinema);

        parameters.Add(new Parameter("current_golds", (long)MoneySystem.Instance.GetCurrentGolds()));
        parameters.Add(new Parameter("current_ruby", (long)MoneySystem.Instance.GetCurrentRubys()));
        // Must match the 300 added to golds and shown in the message in HandleOnMovieFinished.
        parameters.Add(new Parameter("rewarded", 300L));
    }

	public static void Hide()
    {
		Close ();
	}

    void HandleOnMovieStarted(AdNetwork adNetwork, AdPlacement adPlacement)
    {
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_CINEMA_START_MOVIE, parameters.ToArray());
    }

    void HandleOnMovieFinished(AdNetwork adNetwork, AdPlacement adPlacement, AdEndedEventArgs finishEvent)
    {
        parameters.Add(new Parameter("ad_completed_view", finishEvent.IsCompletedView.ToString()));
        parameters.Add(new Parameter("ad_failed_to_load", finishEvent.IsFailedToLoad.ToString()));
        parameters.Add(new Parameter("ad_time_watched", finishEvent.TimeWatched.ToString()));
        parameters.Add(new Parameter("ad_clicked", finishEvent.WasCallToActionClicked.ToString()));
        parameters.Add(new Parameter("ad_network", adNetwork.ToString()));
        parameters.Add(new Parameter("ad_placement", adPlacement.ToString()));

        string title = "CONGRATS";
        string message = string.Format("You earn {0} golds!", 300);

        // A failed load is a subcase of an incomplete view: both get the NOTICE title, and only
        // the message differs.
        if (!finishEvent.IsCompletedView)
        {
            title = "NOTICE";
            message = "You have to finish watching the movie\nto be rewarded!";
            if (finishEvent.IsFailedToLoad)
            {
                message = "We have run out of tickets.\nPlease come back later!";
            }

            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_CINEMA_QUIT_MOVIE, adNetwork, adPlacement), parameters.ToArray()); 
        }
        else
        {
            MoneySystem.Instance.AddGolds(300);

            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_CINEMA_COMPLETE_MOVIE, adNetwork, adPlacement), parameters.ToArray());
        }

        new DialogBuilder()
            .SetTitle(title)
            .SetMessage(message)
            .SetOnPositiveButtonClick(Hide)
            .SetOnNegativeButtonClick(Hide)
            .Show();
    }

    public override void OnBackPressed()
    {
        Hide();
    }

}
