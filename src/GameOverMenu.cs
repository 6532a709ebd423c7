/*
 * Defeat screen: the static Show opens the menu, resets its per-defeat state, adds score and gold
 * to the counter effects and logs a loss event with a parameter list kept on the instance. Once a
 * cooldown stored in player prefs has passed, the x2 button plays a reward ad, and a fully watched
 * ad adds the same gold again and saves the time. Later ad results and button clicks reuse the
 * growing parameter list. Retry and menu both leave through ExitToMenu, which routes every few
 * finished levels through the finish-level ads unless a reward ad was shown.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenu : Menu<GameOverMenu>
{
    public Button btnRetry;
    public Button btnMenu;
    public Button btnX2Coin;
    public string targetRetrySceneName;
    public string targetMenuSceneName;
    private bool isProcessing = false;
    
    public TextMeshProUGUI txtCoin;
    public TextMeshProUGUI txtScore;
    /// <summary>
    /// Records that CheckX2CoinState found the cooldown running, so that a later check after it
    /// ends turns the button back on.
    /// </summary>
    private bool isBtnCoinDisabled = false;

    public float intervalX2TextEffect;
    public Text debugClock;
    /// <summary>
    /// Seconds of the last successful x2, on the same scale as TimeUtilities.GetTotalSeconds2017.
    /// </summary>
    public float lastStamp = 0f;

    /// <summary>
    /// Rewards of the current defeat; gold is the amount a completed x2 ad adds again.
    /// </summary>
    private int gold = 0, ruby = 0;
    /// <summary>
    /// Set when an x2 press actually shows an ad; ExitToMenu then skips the finish-level ads.
    /// </summary>
    private bool isShowVideoAds;
    /// <summary>
    /// Set by a fully watched x2 ad; it blocks any further reward from later ad callbacks on this
    /// screen.
    /// </summary>
    private bool isRewarded;

    /// <summary>
    /// The parameters gather across calls: Show starts the list again and each ad callback appends
    /// to it.
    /// </summary>
    private List<Firebase.Analytics.Parameter> parameters = new List<Firebase.Analytics.Parameter>();
    
    public static void Show(int score, int gold, int ruby = 0)
    {
        // Open comes first, so Instance refers to the shown menu before its fields are written.
        Menu<GameOverMenu>.Open();
        Menu<GameOverMenu>.Instance.gold = gold;
        Menu<GameOverMenu>.Instance.ruby = ruby;
        // A reused screen starts each defeat with no reward, reward ad or parameters of the last.
        Menu<GameOverMenu>.Instance.isRewarded = false;
        Menu<GameOverMenu>.Instance.isShowVideoAds = false;
        Menu<GameOverMenu>.Instance.parameters.Clear();
        Menu<GameOverMenu>.Instance.txtScore.GetComponent<NumberCounterEffect>().AddValue(score);
        Menu<GameOverMenu>.Instance.txtCoin.GetComponent<NumberCounterEffect>().AddValue(gold);
        // These six parameters start each defeat's list; ad results are appended after them.
        Menu<GameOverMenu>.Instance.parameters.Add(new Firebase.Analytics.Parameter("score", score));
        Menu<GameOverMenu>.Instance.parameters.Add(new Firebase.Analytics.Parameter("gold", gold));
        Menu<GameOverMenu>.Instance.parameters.Add(new Firebase.Analytics.Parameter("ruby", ruby));
        Menu<GameOverMenu>.Instance.parameters.Add(new Firebase.Analytics.Parameter("victory", "false"));
        Menu<GameOverMenu>.Instance.parameters.Add(new Firebase.Analytics.Parameter("current_wave", Finder.Instance.gamePlayerManager.waveRoot.CurrentWaveIndex));
        Menu<GameOverMenu>.Instance.parameters.Add(new Firebase.Analytics.Parameter("current_level", string.Format("level_{0}_{1}",PlayerPrefsManager.GetSelectedStage(),PlayerPrefsManager.GetSelectedLevel())));
        OneTracker.Instance.SetUserProperty("is_victory_last_level", "false");
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_END_STAGE_LOSE, Menu<GameOverMenu>.Instance.parameters.ToArray());
    }

    public static void Hide()
    {
        Menu<GameOverMenu>.Close();
    }

    // Use this for initialization
    void Start()
    {
        btnRetry.onClick.AddListener(HandleBtnRetry);
        btnMenu.onClick.AddListener(HandleBtnMenu);
        btnX2Coin.onClick.AddListener(HandleBtnX2Coin);
    }

    void OnEnable()
    {
        // A stored value of zero means no x2 was ever saved, so the current time is used instead
        // and the check below sees the cooldown as just started.
        lastStamp = PlayerPrefsManager.GetLastX2Time();
        if (lastStamp == 0)
        {
            lastStamp = TimeUtilities.GetTotalSeconds2017();
        }
        // Checked once per enable, not per frame, since Update is empty.
        CheckX2CoinState();
    }

    void UpdateCoinUI(int coin){
        txtCoin.GetComponent<NumberCounterEffect>().AddValue(coin);
    }

    //UI Event
    void HandleBtnX2Coin()
    {
        // The button is disabled on each press, even when the cooldown is still running and no ad
        // is shown; only an ad that ends without a full view enables it again.
        btnX2Coin.interactable = false;
        if (isProcessing)
        {
            return;
        }
        // Assigned on every press, replacing any handler that another screen left on the shared
        // ads controller.
        Finder.Instance.adsController.OnAdCompleted = HandleOnX2EvtCompleted;
        // Example: with intervalDelayX2 of 300, a last x2 at 1000 and now at 1200, the delta is
        // 200, so no ad plays, though the click is still logged below.
        float delta = TimeUtilities.GetTotalSeconds2017() - PlayerPrefsManager.GetLastX2Time();
        if (delta >= Finder.Instance.gamePlayerManager.intervalDelayX2)
        {
            Finder.Instance.adsController.ShowAd(AdPlacement.X2GameOver);
            isShowVideoAds = true;
        }
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_LOSE_CLICK_X2, parameters.ToArray());
    }

    void HandleOnX2EvtCompleted(AdNetwork adNetwork, AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs)
    {
        // After a completed view, any further callbacks change nothing.
        if (isRewarded)
        {
            return;
        }

        isRewarded = adEndedEventArgs.IsCompletedView;
        // These seven parameters are appended on every callback, so a failed ad followed by
        // another try leaves both sets in the list.
        parameters.Add(new Firebase.Analytics.Parameter("ad_completed_view", adEndedEventArgs.IsCompletedView.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_failed_to_load", adEndedEventArgs.IsFailedToLoad.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_time_watched", adEndedEventArgs.TimeWatched.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_clicked", adEndedEventArgs.WasCallToActionClicked.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_network", adNetwork.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("ad_placement", adPlacement.ToString()));
        parameters.Add(new Firebase.Analytics.Parameter("x2_success", adEndedEventArgs.IsCompletedView.ToString()));

        // A skipped or failed ad enables the button again so the player can retry; a failure to
        // load gets its own message.
        if (adEndedEventArgs.IsCompletedView == false)
        {
            btnX2Coin.interactable = true;
            string title = "NOTICE";
            string message = "You have to finish watching the movie\nto be rewarded!";
            if (adEndedEventArgs.IsFailedToLoad)
            {
                message = "We have run out of tickets.\nPlease come back later!";
            }
            new DialogBuilder().SetTitle(title).SetMessage(message).Show();
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_LOSE_X2,adNetwork,adPlacement,adEndedEventArgs.IsCompletedView), parameters.ToArray());
            return;
        }

        // Adds the defeat's gold once more, doubling the reward; the counter gets the same amount,
        // and the saved time starts the cooldown in player prefs.
        MoneySystem.Instance.AddGolds(gold);
        lastStamp = TimeUtilities.GetTotalSeconds2017();
        SaveCurrentTime();
        txtCoin.GetComponent<NumberCounterEffect>().AddValue(gold);
        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_LOSE_X2, adNetwork, adPlacement, adEndedEventArgs.IsCompletedView), parameters.ToArray());
    }

    void SaveCurrentTime()
    {
        PlayerPrefsManager.SetLastX2Time(lastStamp);
    }

    void CheckX2CoinState()
    {
        // Same cooldown test as HandleBtnX2Coin, but measured against the lastStamp read in
        // OnEnable.
        float delta = TimeUtilities.GetTotalSeconds2017() - lastStamp;
        if (delta < Finder.Instance.gamePlayerManager.intervalDelayX2)
        {
            // Only the flag is set; the button's interactable state is left as it is.
            isBtnCoinDisabled = true;
        }
        else if (isBtnCoinDisabled == true)
        {
            // Enables the button only after an earlier check found the cooldown running, for
            // example one enable inside the cooldown and a later one after it.
            isBtnCoinDisabled = false;
            btnX2Coin.interactable = true;
        }
    }

    void HandleBtnMenu()
    {
        // Both buttons load targetRetrySceneName; only the "open_menu" extra differs, "Stage" here
        // and "Equip" on retry.
        var intent = new Intent(targetRetrySceneName);
        intent.PutExtra("open_menu", "Stage");
        ExitToMenu(intent);
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_MENU, Menu<GameOverMenu>.Instance.parameters.ToArray());
    }

    void HandleBtnRetry()
    {
        var intent = new Intent(targetRetrySceneName);
        intent.PutExtra("open_menu", "Equip");
        ExitToMenu(intent);
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_RETRY, Menu<GameOverMenu>.Instance.parameters.ToArray());
    }

    void ExitToMenu(Intent intent)
    {
        // Counts every exit from this screen, kept in player prefs across sessions.
        int finishLevelCount = PlayerPrefsManager.GetInt("finish_level", 0);
        finishLevelCount++;
        PlayerPrefsManager.SetInt("finish_level", finishLevelCount);

        if (isShowVideoAds == false)
        {
            // Example: with an interval of 3, the exits that bring the count to 3, 6 and 9 go
            // through ShowFinishLevelAds, which is handed the intent; all others load the scene
            // directly.
            if (finishLevelCount % RemoteSettingsConfig.FinishLevelAdsInterval == 0)
            {
                Finder.Instance.gamePlayerManager.ShowFinishLevelAds(intent);
            }
            else
            {
                SceneLoader.Load(intent,true);
            }
        }
        else
        {
            SceneLoader.Load(intent, true);
        }
    }

    public void ShowScore(int value)
    {
        // "N0" gives a whole number with the current culture's group separators, for example 12345
        // as "12,345" under an English culture.
        txtScore.text = value.ToString("N0");
    }

    public void ShowCoin(int value)
    {
        txtCoin.text = value.ToString("N0");
    }

    public void Reset()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Left empty, so the back key does nothing on this screen.
    /// </summary>
    public override void OnBackPressed()
    {
    }
}
