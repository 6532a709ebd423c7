/*
 * Runs the victory screen: the static Show opens it, fills the score and coin counters, plays the
 * earned stars and logs a stage-win event. The x2 button is limited by a cooldown stored in
 * PlayerPrefsManager; it plays a rewarded ad whose completion handler pays the victory's gold and
 * ruby once more. Retry and menu build an Intent and leave through ExitToMenu, which may show a
 * finish-level ad first. Every analytics event reuses the parameters list that Show starts, and
 * the ad handler appends to it, so later events also carry the ad outcome.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class VictoryMenu : Menu<VictoryMenu>
{
    #region Inspector Variables

    public Button btnRetry;
    public Button btnMenu;
    public Button btnX2Coin;
    [Space]
    public string targetRetrySceneName;
    public string targetMenuSceneName;

    [Space]
    public TextMeshProUGUI txtCoin;
    public TextMeshProUGUI txtScore;
    /// <summary>
    /// Real-time seconds waited before the first star and after each star, so the star sequence
    /// keeps running even when Time.timeScale is 0.
    /// </summary>
    public float intervalDelayStarEffect = 0.5f;
    public float intervalX2TextEffect;

    public GameObject[] stars;
    #endregion

    #region Private Variables

    private bool isProcessing;
    private bool isBtnCoinDisabled;
    public Text debugClock;
    /// <summary>
    /// Time of the last x2 reward, on the seconds scale of TimeUtilities.GetTotalSeconds2017,
    /// compared with gamePlayerManager.intervalDelayX2 for the cooldown.
    /// </summary>
    public float lastStamp;
    private int gold;
    private int ruby;
    private int prevCoin;
    private int wantedCoin;
    private int coin;

    /// <summary>
    /// Set once a reward ad is requested on this screen; ExitToMenu then skips the finish-level ad.
    /// </summary>
    private bool isShowVideoAds;
    /// <summary>
    /// Set only by a completed view, so a repeated completion callback cannot pay the reward twice.
    /// </summary>
    private bool isRewarded;
    /// <summary>
    /// Analytics parameters of the current victory, sent with every later event; Show starts the
    /// list again.
    /// </summary>
    private List<Parameter> parameters = new List<Parameter>();
    #endregion
    #region Unity Callback

    public static void Show(int score, int gold, int ruby = 0, int starsCount = 0)
    {
        // Open comes first because Instance is used right after it.
        Open();
        Instance.gold = gold;
        Instance.ruby = ruby;
        // A reused screen starts each victory with no reward, reward ad or parameters of the last.
        Instance.isRewarded = false;
        Instance.isShowVideoAds = false;
        Instance.parameters.Clear();
        
        Instance.txtScore.GetComponent<NumberCounterEffect>().AddValue(score);
        Instance.txtCoin.GetComponent<NumberCounterEffect>().AddValue(gold);
        
        // Every star object is switched on, but only the first starsCount are played by
        // _ShowStars.
        for (var i = 0; i < Instance.stars.Length; i++)
        {
            Instance.stars[i].SetActive(true);
        }

        Instance.ShowStars(starsCount);

        
        Instance.parameters.Add(new Parameter("score", score));
        Instance.parameters.Add(new Parameter("gold", gold));
        Instance.parameters.Add(new Parameter("ruby", ruby));
        Instance.parameters.Add(new Parameter("star", starsCount));
        Instance.parameters.Add(new Parameter("victory", "true"));
        // For example, stage 2 level 5 is logged as level_2_5.
        Instance.parameters.Add(new Parameter("current_level", String.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())));
        OneTracker.Instance.SetUserProperty("is_victory_last_level", "true");
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_END_STAGE_WIN, Instance.parameters.ToArray());
    }

    public static void Hide()
    {
        Close();
    }

    void Start()
    {
        btnRetry.onClick.AddListener(HandleBtnRetry);
        var introController  = FindObjectOfType<IntroController>();
        // Chosen once at Start: when an IntroController is in the scene, the menu button loads
        // MainMenu through GoToMenu instead of building an Intent.
        if (!introController)
        {
            btnMenu.onClick.AddListener(HandleBtnMenu);
        }
        else 
        {
            btnMenu.onClick.AddListener(GoToMenu);
        }
        btnX2Coin.onClick.AddListener(HandleBtnX2Coin);
    }

    private void GoToMenu()
    {
        LoadingController.instance.Loading("MainMenu");
        if (FindObjectOfType<IntroController>())
        {
            OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_INTRO_END);
        }
    }

    void OnEnable()
    {
        // A stored 0 means no x2 time was ever saved. It is replaced by the current time, so
        // CheckX2CoinState then sees close to zero elapsed seconds.
        lastStamp = PlayerPrefsManager.GetLastX2Time();
        if(lastStamp == 0f)
        {
            lastStamp = TimeUtilities.GetTotalSeconds2017();
        }
        CheckX2CoinState();
    }
    
    void UpdateCoinUI(int coin)
    {
        txtCoin.GetComponent<NumberCounterEffect>().AddValue(coin);
    }

    void HandleBtnX2Coin()
    {
        // Disabled first so a second tap cannot start another ad while this one is pending. It is
        // enabled again through CheckX2CoinState, or when the ad ends without a full view.
        btnX2Coin.interactable = false;
        if (isProcessing)
        {
            return;
        }
        // The cooldown here is read from PlayerPrefsManager, not from lastStamp. With
        // intervalDelayX2 at 300, a reward saved 120 seconds ago gives 120 < 300, so no ad is
        // requested, but the click event below is still logged.
        var timeDiff = TimeUtilities.GetTotalSeconds2017() - PlayerPrefsManager.GetLastX2Time();
        if (timeDiff >= Finder.Instance.gamePlayerManager.intervalDelayX2)
        {
            Finder.Instance.adsController.OnAdCompleted = HandleOnX2EvtCompleted;
            Finder.Instance.adsController.ShowAd(AdPlacement.X2Victory);
            isShowVideoAds = true;
        }
        
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_WIN_CLICK_X2, parameters.ToArray());
    }

    private void HandleOnX2EvtCompleted(AdNetwork adNetwork, AdPlacement adPlacement, AdEndedEventArgs adEndedEventArgs)
    {
        if (isRewarded)
        {
            return;
        }

        // Each ad outcome field is appended to the shared parameters, so retry and next-level
        // events sent later carry them too.
        isRewarded = adEndedEventArgs.IsCompletedView;
        parameters.Add(new Parameter("ad_completed_view", adEndedEventArgs.IsCompletedView.ToString()));
        parameters.Add(new Parameter("ad_failed_to_load", adEndedEventArgs.IsFailedToLoad.ToString()));
        parameters.Add(new Parameter("ad_time_watched", adEndedEventArgs.TimeWatched.ToString()));
        parameters.Add(new Parameter("ad_clicked", adEndedEventArgs.WasCallToActionClicked.ToString()));
        parameters.Add(new Parameter("ad_network", adNetwork.ToString()));
        parameters.Add(new Parameter("ad_placement", adPlacement.ToString()));
        parameters.Add(new Parameter("x2_success", adEndedEventArgs.IsCompletedView.ToString()));
        // Without a full view there is no reward: the button is enabled again and a notice
        // explains why, with a different message if the ad failed to load.
        if (!adEndedEventArgs.IsCompletedView)
        {
            btnX2Coin.interactable = true;
            var title = "NOTICE";
            var message = "You have to finish watching the movie\nto be rewarded!";
            if (adEndedEventArgs.IsFailedToLoad)
            {
                message = "We have run out of tickets.\nPlease come back later!";
            }
            new DialogBuilder().SetTitle(title).SetMessage(message).Show();
            OneTracker.Instance.TriggerEvent(String.Format(FireBaseEvent.EVENT_WIN_X2, adNetwork, adPlacement, adEndedEventArgs.IsCompletedView), parameters.ToArray());
            return;
        }
        
        // Adds this victory's gold and ruby once more, and gives the counter the same gold. It
        // also sets Time.timeScale to 1 and saves the current time so the cooldown starts again.
        MoneySystem.Instance.AddGolds(gold);
        MoneySystem.Instance.AddRubys(ruby);
        Time.timeScale = 1;
        lastStamp = TimeUtilities.GetTotalSeconds2017();
        SaveCurrentTime();
        txtCoin.GetComponent<NumberCounterEffect>().AddValue(gold);
        OneTracker.Instance.TriggerEvent(String.Format(FireBaseEvent.EVENT_WIN_X2, adNetwork, adPlacement, adEndedEventArgs.IsCompletedView), parameters.ToArray());
    }

    private void SaveCurrentTime()
    {
        PlayerPrefsManager.SetLastX2Time(lastStamp);
    }

    void CheckX2CoinState()
    {
        // This only marks the button disabled while the cooldown runs. Interactable is set back to
        // true only by a later call that finds the cooldown over after an earlier call had marked
        // it.
        var timeDiff = TimeUtilities.GetTotalSeconds2017() - lastStamp;
        if (timeDiff < Finder.Instance.gamePlayerManager.intervalDelayX2)
        {
            isBtnCoinDisabled = true;
        }
        else if (isBtnCoinDisabled)
        {
            isBtnCoinDisabled = false;
            btnX2Coin.interactable = true;
        }
    }

    /// <summary>
    /// Counts from gold up to twice gold. After half a real-time second it steps every
    /// intervalX2TextEffect seconds, with no end of its own.
    /// </summary>
    IEnumerator DoX2Coin()
    {
        prevCoin = gold;
        wantedCoin = gold*2;
        coin = prevCoin;
        yield return new WaitForSecondsRealtime(0.5f);
        while (true)
        {
            UpdateCoinUI();
            yield return new WaitForSecondsRealtime(intervalX2TextEffect);
        }
    }

    private void UpdateCoinUI()
    {
        // The step is gold/100 in integer division: for gold 250 it is 2, and the step that
        // reaches 500 is clamped to wantedCoin.
        coin += gold/100;
        if (coin >= wantedCoin)
        {
            isProcessing = false;
            CancelInvoke();
            UpdateCoinUI(wantedCoin);
        }
        else
        {
            UpdateCoinUI(coin);
        }
    }

    void HandleBtnMenu()
    {
        // The menu button adds a next_level extra that retry does not; both set open_menu to
        // Equip.
        var nextIntent = new Intent(targetRetrySceneName);
        nextIntent.PutExtra("open_menu", "Equip");
        nextIntent.PutExtra("next_level", "true");
        ExitToMenu(nextIntent);
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_NEXT_LEVEL, Instance.parameters.ToArray());
    }

    void HandleBtnRetry()
    {
        var nextIntent = new Intent(targetRetrySceneName);
        nextIntent.PutExtra("open_menu", "Equip");
        ExitToMenu(nextIntent);
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_RETRY, Instance.parameters.ToArray());
    }

    private void ExitToMenu(Intent intent)
    {
        // finish_level counts every exit from this screen, saved across sessions. With
        // FinishLevelAdsInterval 3, a stored 2 becomes 3 and 3 % 3 is 0, so ShowFinishLevelAds
        // receives the intent unless a reward ad was requested here. Otherwise the scene loads
        // directly.
        var finishLevel = PlayerPrefsManager.GetInt("finish_level", 0) + 1;
        PlayerPrefsManager.SetInt("finish_level", finishLevel);
        if (isShowVideoAds || finishLevel % RemoteSettingsConfig.FinishLevelAdsInterval != 0)
        {
            SceneLoader.Load(intent, true);
            return;
        }
        Finder.Instance.gamePlayerManager.ShowFinishLevelAds(intent);
    }

    public void ShowScore(int value)
    {
        // N0 gives grouped digits with no decimals, so 12345 shows as 12,345 under an English
        // culture.
        txtScore.text = value.ToString("N0");
    }

    public void ShowCoin(int value)
    {
        txtCoin.text = value.ToString("N0");
    }

    public void ShowStars(int numb)
    {
        StartCoroutine(_ShowStars(numb));
    }

    IEnumerator _ShowStars(int numb)
    {
        // Asking for more stars than there are objects plays none; zero or a negative count waits
        // once and plays nothing.
        if (numb > stars.Length)
        {
            yield break;
        }

        yield return new WaitForSecondsRealtime(intervalDelayStarEffect);
        // Each star adds 5000 to the score counter and 200 to the coin counter on screen only.
        // Three stars at a 0.5 s interval take 0.5 + 3 × (0.3 + 0.5) = 2.9 s.
        for (var i = 0; i < numb; i++)
        {
            if(!stars[i].activeInHierarchy)
                stars[i].SetActive(true);
            stars[i].GetComponent<StarAnimController>().Play();
            yield return new WaitForSecondsRealtime(0.3f);
            txtScore.GetComponent<NumberCounterEffect>().AddValue(5000);
            txtCoin.GetComponent<NumberCounterEffect>().AddValue(200);
            yield return new WaitForSecondsRealtime(intervalDelayStarEffect);
        }
    }

    public void Reset()
    {
        foreach (var star in stars)
        {
            star.GetComponent<StarAnimController>().Reset();
        }
    }
    
    void Update()
    {}
    #endregion
    /// <summary>
    /// Overridden with an empty body, so this screen takes no action of its own on a back press.
    /// </summary>
    public override void OnBackPressed()
    {
    }
}
