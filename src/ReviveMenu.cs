/*
 * Offers a dead player a revive, paid with rubies or by watching an ad, against a countdown. Show
 * opens the menu, re-enables and wires both buttons, shows the ruby price and logs an event. When
 * the menu becomes visible it starts RunClock, which counts down once per real-time second and,
 * when time runs out, calls RevivePlayer(false) and hides the menu. Either button stops the clock.
 * The ruby path withdraws rubies and revives on a zero status; the ad path revives only on a
 * completed view and restarts the clock if the ad fails to load.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;

public partial class ReviveMenu : Menu<ReviveMenu>
{
    public float intervalInSeconds;
    private int seconds;

    public Button btnDiamond, btnFree;
    public TextMeshProUGUI txtClock;
    public Animator heartAnimator;

    /// <summary>
    /// Every event shares this list. Show and the ad completion handler append to it, so each later
    /// event carries every entry added so far.
    /// </summary>
    private List<Parameter> parameters = new List<Parameter>();

    public static void Show()
    {
        Open();
        // Both buttons are re-enabled here because the end of the countdown disables them.
        Instance.btnDiamond.enabled = true;
        Instance.btnFree.enabled = true;
        Instance.btnDiamond.onClick.AddListener(Instance.HandleOnClickDiamond);
        Instance.btnFree.onClick.AddListener(Instance.HandleOnClickFree);
        if (Instance.btnDiamond.GetComponentInChildren<TextMeshProUGUI>() != null)
        {
            // N0 formats with digit grouping and no decimals, so 1500 appears as "1,500" under an
            // English culture.
            Instance.btnDiamond.GetComponentInChildren<TextMeshProUGUI>().text = Finder.Instance.gamePlayerManager.reviveRubys.ToString("N0");
        }

        Instance.parameters.Add(new Parameter("price_ruby", Finder.Instance.gamePlayerManager.reviveRubys));
        Instance.parameters.Add(new Parameter("current_wave", Finder.Instance.gamePlayerManager.waveRoot.CurrentWaveIndex));
        // This produces a value such as level_2_5 for stage 2, level 5.
        Instance.parameters.Add(new Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())));

        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_END_STAGE_REVIVE, Instance.parameters.ToArray());
    }

    public static void Hide()
    {
        Close();
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        // Stopping coroutines on disable keeps the countdown from running on after the menu is
        // hidden.
        StopAllCoroutines();
    }

    public override void OnMenuBecameVisible()
    {
        // Stopping first keeps only one countdown alive if the menu becomes visible more than
        // once.
        StopAllCoroutines();
        StartCoroutine(RunClock());
    }

    IEnumerator RunClock()
    {
        seconds = Finder.Instance.gamePlayerManager.intervalRevivingClock;
        float speed = 1f;
        // The loop also shows 0, so a start value of 3 displays 3, 2, 1, 0 over about four
        // seconds, while the beat multiplier climbs 1.5, 2, 2.5, 3.
        while (seconds >= 0)
        {
            txtClock.text = seconds + string.Empty;
            seconds--;

            speed += 0.5f;
            if (heartAnimator != null)
                heartAnimator.SetFloat("beatMultiplier", speed);

            // Real-time waits keep counting even while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
        }

        if (heartAnimator != null)
            heartAnimator.SetTrigger("explosion");

        // The buttons are disabled during the two-second explosion so that no revive can start
        // after time has run out.
        btnDiamond.enabled = false;
        btnFree.enabled = false;

        yield return new WaitForSecondsRealtime(2);
        if (heartAnimator != null)
            heartAnimator.enabled = false;
        Hide();
        // The timeout path passes false, while the paid revive in Revive passes true.
        Finder.Instance.gamePlayerManager.RevivePlayer(false);
        StopAllCoroutines();
    }

    private void HandleOnClickFree()
    {
        // The clock stops before the ad, so the timeout cannot fire while the ad plays. The three
        // callbacks are assigned, replacing any earlier ones on the shared ads controller.
        StopAllCoroutines();
        Finder.Instance.adsController.OnAdCompleted = HandleOnReviveEvtCompleted;
        Finder.Instance.adsController.OnAdFailedToLoad = HandleOnVideoFailedToLoad;
        Finder.Instance.adsController.OnAdStarted = HandleOnVideoAdStarted;
        Finder.Instance.adsController.ShowAd(AdPlacement.Revive);
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_REVIVE_CLICK_ADS, parameters.ToArray());
    }

    void HandleOnVideoAdStarted(AdNetwork adNetwork, AdPlacement adPlacement)
    {
        StopAllCoroutines();
        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_ADS_STARTED, adNetwork, adPlacement), parameters.ToArray());
    }

    void HandleOnVideoFailedToLoad(AdNetwork adNetwork, AdPlacement adPlacement)
    {
        // RunClock reloads seconds from the game manager, so the countdown restarts from the full
        // interval rather than resuming.
        StartCoroutine(RunClock());
        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_ADS_FTL, adNetwork, adPlacement), parameters.ToArray());
    }

    void HandleOnReviveEvtCompleted(AdNetwork adNetwork, AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs)
    {
        parameters.Add(new Parameter("ad_completed_view", adEndedEventArgs.IsCompletedView.ToString()));
        parameters.Add(new Parameter("ad_failed_to_load", adEndedEventArgs.IsFailedToLoad.ToString()));
        parameters.Add(new Parameter("ad_time_watched", adEndedEventArgs.TimeWatched.ToString()));
        parameters.Add(new Parameter("ad_clicked", adEndedEventArgs.WasCallToActionClicked.ToString()));
        parameters.Add(new Parameter("ad_network", adNetwork.ToString()));
        parameters.Add(new Parameter("ad_placement", adPlacement.ToString()));
        parameters.Add(new Parameter("revive_success", adEndedEventArgs.IsCompletedView.ToString()));

        string title = "CONGRATS"; string message = "You have successfully revived!";
        // Without a completed view there is no revive. A failed load replaces the generic message
        // with the out-of-tickets one, and the event is still logged before returning.
        if (!adEndedEventArgs.IsCompletedView)
        {
            title = "NOTICE"; message = "You have to finish watching the movie\nto be rewarded!";

            if (adEndedEventArgs.IsFailedToLoad)
            {
                message = "We have run out of tickets.\nPlease come back later!";
            }
            new DialogBuilder()
            .SetTitle(title)
            .SetMessage(message)
                .Show();

            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_ADS, adNetwork, adPlacement, adEndedEventArgs.IsCompletedView), parameters.ToArray());
            return;
        }

        Revive();
        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_ADS, adNetwork, adPlacement, adEndedEventArgs.IsCompletedView), parameters.ToArray());
    }

    void Revive()
    {
        GamePlayManager gamePlayerManager = Finder.Instance.gamePlayerManager;
        gamePlayerManager.RevivePlayer(true);
        Hide();
    }

    void OnWithdrawRubysCompleted(Response response)
    {
        // A status of 0 counts as a successful withdrawal. Any other status shows a dialog whose
        // positive button opens the bank menu.
        if (response.status == 0)
        {
            Revive();
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_GEMS, "true"), parameters.ToArray());
            return;
        }
        new DialogBuilder()
            .SetTitle("NOTICE")
            .SetMessage("You don't have enough gems!\nGo and buy some gems now?")
            .SetOnPositiveButtonClick(BankMenu.Show)
            .Show();
        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_REVIVE_BY_GEMS, "false"), parameters.ToArray());
    }

    private void HandleOnClickDiamond()
    {
        // The clock stops before the withdrawal so the timeout cannot race its callback. Logging
        // sits in a try block so a tracker exception cannot block the withdrawal.
        StopAllCoroutines();
        try
        {
            OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_REVIVE_CLICK_GEMS, parameters.ToArray());
        }
        catch (System.Exception e) { }
        WidthdrawRubys();
    }

    private void WidthdrawRubys()
    {
        GamePlayManager gamePlayerManager = Finder.Instance.gamePlayerManager;
        MoneySystem.Instance.WithdrawRubys(gamePlayerManager.reviveRubys, OnWithdrawRubysCompleted);
    }

    /// <summary>
    /// This empty override makes the back button do nothing here, so the player must choose an
    /// option or wait for the countdown.
    /// </summary>
    public override void OnBackPressed()
    {
    }
}
