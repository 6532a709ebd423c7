/*
 * Plays a rewarded ad and grants gold when it is watched to the end. Show puts up a loading
 * notice, reads the reward from remote settings and calls StartMovie, which hooks three
 * ads-controller callbacks and requests the Cinema ad. Each callback hides the notice, shows a
 * dialog and logs an analytics event, and only a completed view adds gold. One parameters list
 * gathers the analytics values for the current showing and is copied to an array at each event.
 */
using System.Collections.Generic;
using System.Linq;

using Firebase.Analytics;

using UnityEngine.Events;

/// <summary>
/// A lazily created single instance; its parameters list holds the current Show call's values.
/// </summary>
public class Cinema
{
    /// <summary>
    /// Created on first use through Instance and never replaced, so reward and parameters carry
    /// over between showings.
    /// </summary>
    private static Cinema _instance;
    
    private int reward;

    List<Parameter> parameters = new List<Parameter>();
    
    private static Cinema Instance
    {
        get { return _instance ?? (_instance = new Cinema()); }
    }

    public static void Show()
    {
        NotificationMenu.Show("LOADING");
        // Read again on every Show, so a new remote value applies to the next ad; the finish
        // handler grants and reports this stored value.
        Instance.reward = RemoteSettingsConfig.CinemaReward;
        Instance.StartMovie();

        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_CINEMA, Instance.parameters.ToArray());
    }

    private void StartMovie()
    {
        // Clearing here drops the previous showing's values, including the ones the finish handler
        // appended.
        this.parameters.Clear();
        // Assignment replaces any handlers earlier set on these three callbacks.
        Finder.Instance.adsController.OnAdCompleted = HandleOnMovieFinished;
        Finder.Instance.adsController.OnAdStarted = HandleOnMovieStarted;
        Finder.Instance.adsController.OnAdFailedToLoad = HandleOnMovieFailedToLoad;
        Finder.Instance.adsController.ShowAd(AdPlacement.Cinema);
        // These values are added after the ad request; each event copies the list as it stands
        // when that event fires.
        this.parameters.Add(new Parameter("current_golds", (long) MoneySystem.Instance.GetCurrentGolds()));
        this.parameters.Add(new Parameter("current_ruby", (long) MoneySystem.Instance.GetCurrentRubys()));
        this.parameters.Add(new Parameter("rewarded", (long) this.reward));
    }

    void HandleOnMovieFailedToLoad(AdNetwork adNetwork, AdPlacement adPlacement)
    {
        NotificationMenu.Hide();
        new DialogBuilder().SetTitle("NOTICE").SetMessage("We have run out of tickets.\nPlease come back later!").Show();
        OneTracker.Instance.TriggerEvent(
            string.Format(FireBaseEvent.EVENT_CINEMA_FAIL_TO_LOAD, adNetwork, adPlacement),
            Instance.parameters.ToArray());
    }

    void HandleOnMovieStarted(AdNetwork adNetwork, AdPlacement adPlacement)
    {
        //ẩn ui
        NotificationMenu.Hide();
        OneTracker.Instance.TriggerEvent(
            string.Format(FireBaseEvent.EVENT_CINEMA_START_MOVIE, adNetwork, adPlacement),
            Instance.parameters.ToArray());
    }

    void HandleOnMovieFinished(AdNetwork adNetwork, AdPlacement adPlacement, AdEndedEventArgs finishEvent)
    {
        this.parameters.Add(new Parameter("ad_completed_view", finishEvent.IsCompletedView.ToString()));
        this.parameters.Add(new Parameter("ad_failed_to_load", finishEvent.IsFailedToLoad.ToString()));
        this.parameters.Add(new Parameter("ad_time_watched", finishEvent.TimeWatched.ToString()));
        this.parameters.Add(new Parameter("ad_clicked", finishEvent.WasCallToActionClicked.ToString()));
        this.parameters.Add(new Parameter("ad_network", adNetwork.ToString()));
        this.parameters.Add(new Parameter("ad_placement", adPlacement.ToString()));
        // gifted repeats IsCompletedView because gold is granted exactly when the view completed.
        this.parameters.Add(new Parameter("gifted", finishEvent.IsCompletedView.ToString()));
        
        //hiển thị thông báo dựa theo kết quả trả về từ quảng cáo
        NotificationMenu.Hide();
        // With a reward of 50 the default text reads "You earn 50 golds!"; these defaults stay
        // only on a completed view.
        string alertTitle = "CONGRATS", alertMessage = "You earn " + this.reward + " golds!";
        if (!finishEvent.IsCompletedView)
        {
            alertTitle = "NOTICE";
            alertMessage = "You have to finish watching the movie\nto be rewarded!";

            // A failed load replaces the incomplete-view text, so the player sees the same
            // no-tickets message as HandleOnMovieFailedToLoad.
            if (finishEvent.IsFailedToLoad)
            {
                alertMessage = "We have run out of tickets.\nPlease come back later!";
            }
            
            OneTracker.Instance.TriggerEvent(
                string.Format(FireBaseEvent.EVENT_CINEMA_QUIT_MOVIE, adNetwork, adPlacement),
                parameters.ToArray());
        }
        else
        {
            //tặng tiền
            MoneySystem.Instance.AddGolds(this.reward);
            OneTracker.Instance.TriggerEvent(
                string.Format(FireBaseEvent.EVENT_CINEMA_COMPLETE_MOVIE, adNetwork, adPlacement),
                parameters.ToArray());
        }
        
        new DialogBuilder().SetTitle(alertTitle).SetMessage(alertMessage).Show();
    }
}
