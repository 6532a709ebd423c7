// Ads, purchases, analytics and remote settings (issue #8): the cinema reward, ad routing, the bank, the
// first-purchase offer, remote settings, analytics and the fake ad, over the plain ad, store and Firebase stand-ins.
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>What these jobs need beyond MenuScene: the remote settings, and the first-purchase dialog prefab.</summary>
static class AdsScene
{
    /// <summary>RemoteSettingsConfig and MenuScene's AdsController with its four networks.</summary>
    public static AdsController Ads()
    {
        // The config object is created ahead of the ad controller, so both are in place before the
        // first step.
        new GameObject("RemoteSettingsConfig").AddComponent<RemoteSettingsConfig>();
        return MenuScene.BuildAds();
    }

    /// <summary>The MainMenu scene (MenuScene) with the PurchaseDialog prefab that its first-purchase offer opens.</summary>
    public static void MainMenu()
    {
        MenuScene.Build();
        // The dialog built inside this scope is handed to MenuScene.Add as the prefab that the
        // first-purchase button opens, not as an object already showing in the scene.
        using (Engine.PrefabScope())
        {
            PurchaseDialog dialog = new GameObject("PurchaseDialog").AddComponent<PurchaseDialog>();
            // The buy control is an IAPButton on the button named first_time_purchase. Its product
            // id is the same key that the first-purchase test later finds set to 1 in
            // PlayerPrefsManager.
            dialog.btnBuy = MenuScene.Ui<Button>(dialog, "first_time_purchase").gameObject.AddComponent<IAPButton>();
            dialog.btnBuy.productId = "first_time_purchase";
            dialog.btnClose = MenuScene.Ui<Button>(dialog, "ButtonClose");
            MenuScene.Add(dialog);
        }
    }
}

/// <summary>
/// Each test builds either the whole MainMenu scene or only the ad controller through AdsScene. It
/// then drives frames with Engine.Step, Steps and StepUntil, and checks AssertNoExceptions at the
/// end.
/// </summary>
public class AdsTests : GameTest
{
    /// <summary>
    /// This is the Vungle placement id for the cinema. Load requests are checked against it, and
    /// simulated answers are sent to it.
    /// </summary>
    const string VungleCinema = "CINEMAL47009";

    /// <summary>
    /// The click goes straight to the button's pointer handler, so no raycast or input is involved.
    /// </summary>
    static void Click(Button button)
    {
        button.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    /// <summary>
    /// The path is taken under the MainMenu object, for example "TopBar/ButtonGold" or
    /// "FirstTimePurchase/ButtonPurchase".
    /// </summary>
    static Button MenuButton(string path)
    {
        return MainMenu.Instance.transform.Find(path).GetComponent<Button>();
    }

    static string Dialog
    {
        // The result is null while no DialogMenu exists. Otherwise it is "TITLE: message", the
        // form the asserts compare, for example "CONGRATS: You earn 450 golds!".
        get { return DialogMenu.Instance == null ? null : DialogMenu.Instance.txtTitle.text + ": " + DialogMenu.Instance.txtMessage.text; }
    }

    static bool Loading
    {
        // This is true only while the notification menu exists and shows exactly "LOADING".
        get { return NotificationMenu.Instance != null && NotificationMenu.Instance.txtMessage.text == "LOADING"; }
    }

    static void Push(string key, object value)
    {
        // Set alone only stages a value. Push delivers the staged values, so several Set calls
        // followed by one Push arrive together, as the remote settings test does.
        RemoteSettings.Set(key, value);
        RemoteSettings.Push();
    }

    public override void Dispose()
    {
        // RemoteSettingsConfig keeps its values in statics: leave the defaults for the next test.
        base.Dispose();
        // After the first base.Dispose, a fresh config gets one step to write its defaults into
        // the statics. The second base.Dispose then removes that helper object again.
        new GameObject().AddComponent<RemoteSettingsConfig>();
        Engine.Step();
        base.Dispose();
    }

    // ---- cinema ----

    [Theory]
    [InlineData("UnityAds", true, "CONGRATS: You earn 450 golds!", 450)]
    [InlineData("UnityAds", false, "NOTICE: You have to finish watching the movie\nto be rewarded!", 0)]
    [InlineData("Admob", true, "CONGRATS: You earn 450 golds!", 450)]
    [InlineData("Admob", false, "NOTICE: You have to finish watching the movie\nto be rewarded!", 0)]
    public void CinemaRewardsTheRemoteGoldOnceOnlyForAFullView(string network, bool full, string dialog, int golds)
    {
        AdsScene.MainMenu();
        Engine.Step();
        // The reward is pushed as 450 rather than the default 300, so the dialog text and the gold
        // total prove that the remote value was used.
        Push("cinema_reward", 450);
        Push("priority_ad_network", network);
        Button cinema = MenuButton("ButtonCinema");
        // The cinema button starts hidden and appears only after some frames, once an ad is
        // available.
        Assert.False(cinema.gameObject.activeSelf);
        StepUntil(() => cinema.gameObject.activeSelf);
        // The argument or ShowResult set here decides whether the coming view counts as finished
        // or skipped. Admob gets it through SimulateLoaded, Unity Ads through the ready placement.
        if (network == "Admob") RewardBasedVideoAd.Instance.SimulateLoaded(full);
        else Advertisement.SetReady("cinema", full ? ShowResult.Finished : ShowResult.Skipped);

        Click(cinema);
        // The loading notice is up as soon as the click returns, before any frame runs.
        Assert.True(Loading);
        // The opening is logged with this show's reward.
        FirebaseAnalytics.LoggedEvent open = FirebaseAnalytics.Events.Single(e => e.Name == "CINEMA_OPEN");
        // The reward is logged as a long (450L), and the last "rewarded" parameter on the single
        // CINEMA_OPEN event is the one checked.
        Assert.Equal(450L, open.Parameters.Last(p => p.Name == "rewarded").Value);
        StepUntil(() => Dialog != null);
        // Three more frames let the loading notice close after the dialog has opened.
        Engine.Steps(3);

        Assert.Equal(dialog, Dialog);
        Assert.False(Loading);
        Assert.Equal(golds, MoneySystem.Instance.GetCurrentGolds());
        // Exactly one event carries the result prefix with the network name, for example
        // CINEMA_COMPLETE_Admob for a full Admob view or CINEMA_QUIT_UnityAds for a skipped Unity
        // Ads view.
        Assert.Single(FirebaseAnalytics.Events, e => e.Name.StartsWith(full ? "CINEMA_COMPLETE_" + network : "CINEMA_QUIT_" + network));
        AssertNoExceptions();
    }

    [Fact]
    public void CinemaWithNoAdSaysTheTicketsRanOut()
    {
        AdsScene.MainMenu();
        Engine.Step();
        Button cinema = MenuButton("ButtonCinema");
        StepUntil(() => cinema.gameObject.activeSelf);

        Click(cinema);
        // With no network loaded, the click does not fail at once: after five frames the game is
        // still loading while it waits on Vungle's answer.
        Engine.Steps(5);
        Assert.True(Loading);
        // No network has an ad: the answer to Vungle's load is "not playable".
        Vungle.SimulateAdPlayable(VungleCinema, false);
        StepUntil(() => Dialog != null);

        Assert.Equal("NOTICE: We have run out of tickets.\nPlease come back later!", Dialog);
        Assert.False(Loading);
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
        AssertNoExceptions();
    }

    // ---- ad routing ----

    [Theory]
    [InlineData("UnityAds", true, true, true, AdNetwork.UnityAds)]
    [InlineData("Admob", true, true, true, AdNetwork.Admob)]
    [InlineData("vungle", true, true, true, AdNetwork.Vungle)]
    [InlineData("Admob", true, false, true, AdNetwork.UnityAds)]
    [InlineData("Vungle", false, true, false, AdNetwork.Admob)]
    [InlineData("UnityAds", false, false, true, AdNetwork.Vungle)]
    public void ShowAdPlaysOnTheFirstLoadedNetworkInRemotePriority(string priority, bool unity, bool admob, bool vungle, AdNetwork shown)
    {
        // In the rows, a loaded priority network wins, and the name is matched without regard to
        // case ("vungle"). Otherwise another loaded network is used: an unloaded Admob falls to
        // UnityAds, an unloaded Vungle (with Unity Ads also unloaded) falls to Admob, and only
        // Vungle loaded gives Vungle.
        AdsController ads = AdsScene.Ads();
        Engine.Steps(3);
        Push("priority_ad_network", priority);
        if (unity) Advertisement.SetReady("cinema");
        if (admob) RewardBasedVideoAd.Instance.SimulateLoaded();
        if (vungle) Vungle.SimulateAdPlayable(VungleCinema);
        var completed = new List<AdNetwork>();
        ads.OnAdCompleted = (network, placement, args) => completed.Add(network);

        ads.ShowAd(AdPlacement.Cinema);
        // Completion is not reported inside ShowAd; it arrives on a later frame.
        Assert.Empty(completed);
        Engine.Steps(3);

        Assert.NotEmpty(completed);
        // Every completion reported must come from the one expected network, so a show on a second
        // network would fail the test.
        Assert.All(completed, network => Assert.Equal(shown, network));
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(AdNetwork.UnityAds)]
    [InlineData(AdNetwork.Vungle)]
    [InlineData(AdNetwork.Admob)]
    public void LoadIsReportedThroughOnAdLoadedOnTheNextFrame(AdNetwork network)
    {
        AdsController ads = AdsScene.Ads();
        Engine.Steps(3);
        var loaded = new List<AdNetwork>();
        ads.OnAdLoaded = (n, placement) => loaded.Add(n);

        // Vungle and Admob each record a load request and need a simulated answer. Unity Ads gets
        // no answer in this test and is still reported as loaded.
        ads.Load(AdPlacement.Cinema, network);
        if (network == AdNetwork.Vungle)
        {
            Assert.Contains(VungleCinema, Vungle.LoadRequests);
            Vungle.SimulateAdPlayable(VungleCinema);
        }
        if (network == AdNetwork.Admob)
        {
            Assert.Contains("ca-app-pub-0000000000000000/0000000002", RewardBasedVideoAd.Instance.LoadRequests);
            RewardBasedVideoAd.Instance.SimulateLoaded();
        }
        // Even when the answer has already come in, OnAdLoaded waits for the next frame.
        Assert.Empty(loaded);
        Engine.Step();

        // Exactly one load is reported, and it is for the requested network.
        Assert.Equal(new[] { network }, loaded);
        AssertNoExceptions();
    }

    [Fact]
    public void UnityAdsStartAndFailureReachTheGame()
    {
        AdsController ads = AdsScene.Ads();
        Engine.Steps(3);
        var reported = new List<string>();
        ads.OnAdStarted = (network, placement) => reported.Add("started " + network + " " + placement);
        ads.OnAdFailedToLoad = (network, placement) => reported.Add("failed " + network + " " + placement);
        // The revive placement is ready, but its show will end as Failed.
        Advertisement.SetReady("revive", ShowResult.Failed);

        ads.ShowAd(AdPlacement.Revive, AdNetwork.UnityAds);
        Engine.Steps(3);

        // The start is reported before the failure, and a failed show reaches the game through
        // OnAdFailedToLoad.
        Assert.Equal(new[] { "started UnityAds Revive", "failed UnityAds Revive" }, reported);
        AssertNoExceptions();
    }

    // ---- bank ----

    [Theory]
    [InlineData("ruby_20", false, "NOTICE", 0, 0)]
    [InlineData("ruby_20", true, "SUCCESS", 0, 20)]
    [InlineData("gold_1k", true, "SUCCESS", 1000, 0)]
    public void BankGrantsOnlyAPaidPurchase(string product, bool paid, string title, int golds, int rubies)
    {
        AdsScene.MainMenu();
        Engine.Step();
        // The gold button in the top bar opens the bank, and one step lets BankMenu.Instance come
        // up.
        Click(MenuButton("TopBar/ButtonGold"));
        Engine.Step();

        // CompleteNextPurchase lets only the next purchase pay. Without it, the purchase ends in a
        // NOTICE dialog and grants nothing, as in the first row.
        if (paid) IAPButton.CompleteNextPurchase();
        Click(BankMenu.Instance.transform.Find(product).GetComponent<Button>());
        StepUntil(() => Dialog != null);

        Assert.StartsWith(title + ":", Dialog);
        Assert.Equal(golds, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(rubies, MoneySystem.Instance.GetCurrentRubys());
        AssertNoExceptions();
    }

    // ---- first-purchase offer ----

    [Fact]
    public void FirstPurchaseGrantsTheRemoteBonusOnceThenTheOfferHides()
    {
        AdsScene.MainMenu();
        Engine.Step();
        // The pushed bonus, 5000 gold and 50 rubies, replaces the defaults of 30000 and 300 that
        // the remote settings test checks.
        Push("first_time_purchase", "{\"gold\":5000,\"ruby\":50}");
        Click(MenuButton("FirstTimePurchase/ButtonPurchase"));
        Engine.Step();

        IAPButton.CompleteNextPurchase();
        Click(PurchaseDialog.Instance.btnBuy.GetComponent<Button>());
        StepUntil(() => Dialog != null);

        Assert.StartsWith("SUCCESS:", Dialog);
        // A granted first purchase closes the purchase dialog, grants the bonus and sets the
        // first_time_purchase flag to 1.
        Assert.Null(PurchaseDialog.Instance);
        Assert.Equal(5000, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(50, MoneySystem.Instance.GetCurrentRubys());
        Assert.Equal(1, PlayerPrefsManager.GetInt("first_time_purchase", 0));

        // After the dialog is closed and the bank is opened and closed, the offer button on the
        // main menu is no longer active.
        Click(DialogMenu.Instance.btnOK);
        Click(MenuButton("TopBar/ButtonGold"));
        Click(BankMenu.Instance.buttonClose);
        Assert.False(MenuButton("FirstTimePurchase/ButtonPurchase").gameObject.activeInHierarchy);
        AssertNoExceptions();
    }

    // ---- remote settings ----

    [Fact]
    public void RemoteSettingsStartAtTheDefaultsThenTakePushedValues()
    {
        // Before any push, the config reports its defaults: a 300 gold reward and UnityAds as the
        // first network.
        new GameObject("RemoteSettingsConfig").AddComponent<RemoteSettingsConfig>();
        Engine.Step();
        Assert.Equal(300, RemoteSettingsConfig.CinemaReward);
        Assert.Equal("UnityAds", RemoteSettingsConfig.PriorityAdNetwork);

        // A malformed bonus string such as "{gold:" leaves both defaults, 30000 and 300, in place.
        Push("first_time_purchase", "{gold:");
        Assert.Equal(30000, RemoteSettingsConfig.FirstTimePurchaseGolds);
        Assert.Equal(300, RemoteSettingsConfig.FirstTimePurchaseRuby);

        // These two values stay staged until the Push below delivers them together with the bonus.
        RemoteSettings.Set("cinema_reward", 700);
        RemoteSettings.Set("priority_ad_network", "Vungle");
        Push("first_time_purchase", "{\"gold\":1000,\"ruby\":7}");
        Assert.Equal(700, RemoteSettingsConfig.CinemaReward);
        Assert.Equal("Vungle", RemoteSettingsConfig.PriorityAdNetwork);
        Assert.Equal(1000, RemoteSettingsConfig.FirstTimePurchaseGolds);
        Assert.Equal(7, RemoteSettingsConfig.FirstTimePurchaseRuby);
        AssertNoExceptions();
    }

    // ---- analytics ----

    [Fact]
    public void AnalyticsScreensAndEventsReachFirebaseWithTheirParameters()
    {
        // Stage 2 and level 3 become the current_level parameter "level_2_3" on the click event
        // below.
        PlayerPrefsManager.SetSelectedStage(2);
        PlayerPrefsManager.SetSelectedLevel(3);
        AdsScene.MainMenu();
        Engine.Step();
        Click(MenuButton("FirstTimePurchase/ButtonPurchase"));

        // Opening the main menu logs exactly one screen, named MainMenu.
        FirebaseAnalytics.LoggedScreen screen = Assert.Single(FirebaseAnalytics.Screens);
        Assert.Equal("MainMenu", screen.ScreenName);
        Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "MAIN_MENU_OPEN");
        FirebaseAnalytics.LoggedEvent click = FirebaseAnalytics.Events.Last();
        Assert.Equal("FTP_IAP_BUTTON_CLICK", click.Name);
        // The click event carries exactly these two parameters in this order, and it is the last
        // event logged.
        Assert.Equal(new[] { "current_level=level_2_3", "source=MainMenu" }, click.Parameters.Select(p => p.ToString()));

        // The Splash scene's tracker again (a reload): the duplicate goes and sends no screens of its own.
        new GameObject("OneTracker").AddComponent<OneTracker>();
        SceneManager.LoadScene("Loading");
        Engine.Step();
        // Loading the Loading scene adds only its own screen, so the list holds exactly two
        // entries.
        Assert.Equal(new[] { "MainMenu", "Loading" }, FirebaseAnalytics.Screens.Select(s => s.ScreenName));
        AssertNoExceptions();
    }

    [Fact]
    public void AFailingAnalyticsCallNeverStopsTheGame()
    {
        // While FailCalls is set, every Firebase call fails, but the purchase flow below must
        // still finish and grant 20 rubies.
        FirebaseAnalytics.FailCalls = true;
        AdsScene.MainMenu();
        Engine.Step();
        Click(MenuButton("TopBar/ButtonGold"));
        Engine.Step();

        IAPButton.CompleteNextPurchase();
        Click(BankMenu.Instance.transform.Find("ruby_20").GetComponent<Button>());
        StepUntil(() => Dialog != null);

        Assert.StartsWith("SUCCESS:", Dialog);
        Assert.Equal(20, MoneySystem.Instance.GetCurrentRubys());
        // Failed calls log nothing, so no event is recorded at all.
        Assert.Empty(FirebaseAnalytics.Events);
        AssertNoExceptions();
    }

    // ---- the fake ad ----

    [Fact]
    public void FakeAdReportsFinishQuitAndFailToLoadThroughItsEvents()
    {
        AdsController ads = AdsScene.Ads();
        Engine.Steps(3);
        var reported = new List<string>();
        ads.OnAdStarted = (network, placement) => reported.Add("started " + network + " " + placement);
        ads.OnAdCompleted = (network, placement, args) => reported.Add("completed " + args.IsCompletedView);
        ads.OnAdFailedToLoad = (network, placement) => reported.Add("failed " + network + " " + placement);

        // Each pass shows the fake ad for Revive, finds its panel, and presses one of its three
        // buttons. Each press hides the panel again.
        foreach (string button in new[] { "Finish", "Quit", "FailToLoad" })
        {
            ads.testAds.Show(AdPlacement.Revive);
            AdsTest fake = Object.FindObjectOfType<AdsTest>();
            Click(fake.transform.Find(button).GetComponent<Button>());
            Assert.False(fake.gameObject.activeSelf);
        }

        // The fake ad reports under the network name Test. Finish gives a completed view, Quit
        // gives an incomplete one, and FailToLoad goes through OnAdFailedToLoad, each after its
        // start.
        Assert.Equal(new[]
        {
            "started Test Revive", "completed True",
            "started Test Revive", "completed False",
            "started Test Revive", "failed Test Revive"
        }, reported);
        AssertNoExceptions();
    }
}
