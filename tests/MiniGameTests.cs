/*
 * Drives the Halloween mini game through its UI and input, one scene-level scenario per test, from
 * the panel that spends a free turn, through the intro, the countdown and play, to the result
 * dialog and back to the main menu. PlayUntilReady and CloseResultToMainMenu are the shared entry
 * and exit that most tests are built on. OnePerHole is used inside StepUntil predicates, so it
 * checks every frame that passes. It also records into the popped set, which the tests read once
 * the round ends.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using HedgehogTeam.EasyTouch;
using KnockerGame;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests : GameTest
{
    /// <summary>
    /// Holes seen showing exactly one zombie on any checked frame. xUnit makes a new instance for
    /// each test, so the set starts empty in every test.
    /// </summary>
    readonly HashSet<HoleScript> popped = new HashSet<HoleScript>();

    static UIController UI { get { return InstanceManager<UIController>.Instance; } }

    static Point Score { get { return InstanceManager<ScoreManager>.Instance.CurrentPoint; } }

    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    static void Click(Button button)
    {
        // OnPointerClick goes through Button's own handler rather than onClick.Invoke. An inactive
        // or non-interactable button therefore ignores it, and the cooldown test relies on that.
        button.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    static void Tap(Vector3 world)
    {
        // Press and release land in separate frames, with a step after each, so EasyTouch sees a
        // complete tap before the caller asserts.
        EasyTouch.TouchDown(Camera.main.WorldToScreenPoint(world));
        Engine.Step();
        EasyTouch.TouchUp();
        Engine.Step();
    }

    static Enemy RaisedZombie()
    {
        // A zombie counts as raised only when its local y equals upY exactly. One still moving up
        // or down gives null.
        return Object.FindObjectsOfType<Enemy>().FirstOrDefault(e => e.transform.localPosition.y == e.upY);
    }

    /// <summary>Checks this frame that no hole shows two zombies, noting the holes that show one.</summary>
    bool OnePerHole()
    {
        foreach (HoleScript hole in HoleManager.Instance.holes)
        {
            int shown = hole.enemies.Count(e => e.gameObject.activeSelf);
            Assert.True(shown <= 1, "a hole shows two zombies at once");
            if (shown == 1) popped.Add(hole);
        }
        // Asserts fail immediately, so the constant true lets the check sit in front of && in a
        // StepUntil condition without ending the wait.
        return true;
    }

    /// <summary>Opens the mini game, takes the intro and waits through the 3-2-1 until play starts; the sprites shown.</summary>
    static List<string> PlayUntilReady()
    {
        MiniGameScene.Open();
        bool ready = false;
        // The handler is attached before any step, so a ready event raised while the countdown
        // runs is not missed.
        GameManager.Instance.OnGameReady += () => ready = true;
        StepUntil(() => UI.IntroPanel.gameObject.activeSelf);
        // The intro may not appear before two seconds of game time.
        Assert.True(Time.time >= 2f);
        UI.IntroPanel.btnOk.onClick.Invoke();
        List<string> countdown = new List<string>();
        StepUntil(() =>
        {
            // The notification object can be gone between digits. Each sprite name is kept once,
            // in the order it first shows, so the sequence comes back as "3", "2", "1".
            Sprite number = NotificationReadyGame.Instance == null ? null : NotificationReadyGame.Instance.imageTextNotification.sprite;
            if (number != null && !countdown.Contains(number.name)) countdown.Add(number.name);
            return ready;
        });
        return countdown;
    }

    static void CloseResultToMainMenu()
    {
        StepUntil(() => UI.WinLoseDialog.gameObject.activeSelf);
        UI.WinLoseDialog.btnOk.onClick.Invoke();
        StepUntil(() => Scene == "MainMenu");
    }

    [Fact]
    public void TrickOrTreatWithAFreeTurnUsesItAndLoadsTheMiniGame()
    {
        HalloweenPanel panel = MiniGameScene.BuildHalloweenPanel();
        Assert.True(panel.btnQuest.interactable);
        Assert.Equal("Trick Or Treat", panel.timeText.text);

        // Spending a turn leaves FreeTurn at 2 and stores the play time within 64 seconds of now.
        // The scene only changes after the next step.
        Click(panel.btnQuest);
        Assert.Equal(2, panel.FreeTurn);
        Assert.InRange(TimeUtilities.GetTotalSeconds2017() - PlayerPrefsManager.GetLastHalloweenPlay(), -64, 64);
        Engine.Step();
        Assert.Equal("MiniGame", Scene);
        AssertNoExceptions();
    }

    [Fact]
    public void TrickOrTreatOnCooldownIsDisabledShowsTheTimeLeftAndIgnoresATap()
    {
        HalloweenPanel panel = MiniGameScene.BuildHalloweenPanel();
        panel.FreeTurn = 0;
        PlayerPrefsManager.SetLastHalloweenPlay(TimeUtilities.GetTotalSeconds2017());
        Engine.Advance(0.4f);
        Assert.False(panel.btnQuest.interactable);
        // Right after a play the remaining time reads 04 or 05 minutes. Setting the last play 400
        // seconds back clears the cooldown and re-enables the button.
        Assert.Matches(@"^0[45]m:\d\ds$", panel.timeText.text);

        Click(panel.btnQuest);
        Engine.Step();
        // The disabled button ignores the click, so no scene loads and no play is counted.
        Assert.Equal("", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("minigame_play_time", 0));

        PlayerPrefsManager.SetLastHalloweenPlay(TimeUtilities.GetTotalSeconds2017() - 400);
        Engine.Advance(0.4f);
        Assert.True(panel.btnQuest.interactable);
        Assert.Equal("Trick Or Treat", panel.timeText.text);
        AssertNoExceptions();
    }

    [Fact]
    public void ARoundGoesFromTheIntroThroughTheCountdownAndPlayToTheResultAndBackToTheMainMenu()
    {
        Assert.Equal(new[] { "3", "2", "1" }, PlayUntilReady());
        Enemy zombie = null;
        StepUntil(() => OnePerHole() && (zombie = RaisedZombie()) != null);
        // Half a unit above the centre hits the part of the zombie showing above the hole. One hit
        // gives 5 gold and 1 zombie, with a floating text for each.
        Tap(zombie.transform.position + Vector3.up * 0.5f);
        Assert.Equal(5, Score.goldNumber);
        Assert.Equal(1, Score.enemyNumber);
        string[] floating = Object.FindObjectsOfType<HUDText>().Select(t => t.GetComponent<TextMeshPro>().text).ToArray();
        Assert.Equal(new[] { "+1", "+5" }, floating.OrderBy(t => t));

        // Runs to the result while still checking every frame. All three holes must have shown a
        // zombie by the end of the time limit.
        StepUntil(() => OnePerHole() && UI.WinLoseDialog.gameObject.activeSelf);
        Assert.Equal(3, popped.Count);
        Assert.True(GameManager.Instance.PlayingTime >= MiniGameScene.TimeLimit);
        Assert.Equal(5, PlayerPrefsManager.GetBonusCoins());
        Assert.Equal("5", UI.WinLoseDialog.coinText.text);
        Assert.Equal("1", UI.WinLoseDialog.zombieCountText.text);
        CloseResultToMainMenu();
        AssertNoExceptions();
    }

    [Fact]
    public void PauseFreezesTheRoundAndResumeContinuesIt()
    {
        PlayUntilReady();
        Enemy zombie = null;
        StepUntil(() => (zombie = RaisedZombie()) != null);
        Vector3 head = zombie.transform.position + Vector3.up * 0.5f;
        UI.btnPause.onClick.Invoke();
        Assert.True(UI.pausePanel.gameObject.activeSelf);
        float clock = GameManager.Instance.PlayingTime;
        // While paused, the tap, three seconds of advance and the clock all change nothing, and
        // the same zombie stays raised.
        Tap(head);
        Engine.Advance(3f);
        Assert.Equal(clock, GameManager.Instance.PlayingTime);
        Assert.Equal(0, Score.enemyNumber);
        Assert.Same(zombie, RaisedZombie());

        UI.pausePanel.btnResume.onClick.Invoke();
        Assert.False(UI.pausePanel.gameObject.activeSelf);
        Tap(head);
        Assert.Equal(1, Score.enemyNumber);
        Assert.True(GameManager.Instance.PlayingTime > clock);
        AssertNoExceptions();
    }

    [Fact]
    public void HomeFromPauseGoesBackToTheMainMenu()
    {
        PlayUntilReady();
        UI.btnPause.onClick.Invoke();
        UI.pausePanel.btnHome.onClick.Invoke();
        StepUntil(() => Scene == "MainMenu");
        // Going home from pause leaves Time.timeScale at 1 and logs the end-of-mini-game event.
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains(FirebaseAnalytics.Events, e => e.Name == FireBaseEvent.EVENT_END_MINIGAME);
        AssertNoExceptions();
    }

    [Fact]
    public void OnlyTheVisiblePartOfARaisedZombieCanBeHitAndOnlyOnce()
    {
        PlayUntilReady();
        Enemy zombie = null;
        StepUntil(() => (zombie = RaisedZombie()) != null);
        // Half a unit below the centre is the part hidden in the hole, so the tap misses. Two taps
        // on the head still count as one kill.
        Tap(zombie.transform.position + Vector3.down * 0.5f);
        Assert.Equal(0, Score.enemyNumber);
        Tap(zombie.transform.position + Vector3.up * 0.5f);
        Tap(zombie.transform.position + Vector3.up * 0.5f);
        Assert.Equal(1, Score.enemyNumber);
        AssertNoExceptions();
    }

    [Fact]
    public void TheFinishAdPlaysOnEverySecondCloseOfTheResult()
    {
        for (int round = 0; round < 2; round++)
        {
            if (round == 0) PlayUntilReady();
            else
            {
                // The second round reloads MiniGame directly instead of going through the panel,
                // then takes the intro again.
                SceneManager.LoadScene("MiniGame");
                Engine.Step();
                StepUntil(() => UI.IntroPanel.gameObject.activeSelf);
                UI.IntroPanel.btnOk.onClick.Invoke();
            }
            // The ad is marked loaded before every close, so only the close count decides whether
            // it shows. Two closes produce exactly one show.
            InterstitialAd.SimulateLoaded(MiniGameScene.FinishAdUnit);
            CloseResultToMainMenu();
        }
        Assert.Single(FirebaseAnalytics.Events, e => e.Name == FireBaseEvent.EVENT_ADS_SHOW_FINISH_MINIGAME);
        Assert.Single(FirebaseAnalytics.Events, e => e.Name.StartsWith("MINIGAME_DONE_SHOW_FINISH_Admob"));
        AssertNoExceptions();
    }

    [Fact]
    public void ADisabledHoleStopsItsStartDelayAndShowsNoZombie()
    {
        PlayUntilReady();
        HoleScript hole = HoleManager.Instance.holes[0];
        // The hole is disabled after play starts. Over four seconds it never shows a zombie, while
        // the other two do.
        hole.enabled = false;
        float end = Time.time + 4f;
        StepUntil(() => OnePerHole() && Time.time >= end);
        Assert.DoesNotContain(hole, popped);
        Assert.Equal(2, popped.Count);
        AssertNoExceptions();
    }
}
