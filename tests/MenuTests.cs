// The Menu scene jobs (issue 3), driven in the MainMenu scene that MenuScene builds: bootstrap, main menu,
// settings, exit, stage and level select, daily bonus, quests, hand-over from a level, wallet, small screens.
using System;
using System.Collections.Generic;
using System.Linq;
using AddComponent;
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests here set saved preferences or an intent first, build the MainMenu scene through
/// OpenMainMenu, drive it with clicks, back-key presses and engine steps, and end with
/// AssertNoExceptions. The wallet-refusal, dialog-controller and spinner tests build only what they
/// need.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>The scene built and started: MenuManager has opened MainMenu, which has run its Start.</summary>
    static MenuScene.Objects OpenMainMenu(bool dailyBonus = false)
    {
        MenuScene.Objects scene = MenuScene.Build(dailyBonus);
        // Two steps are needed before the summary holds. MenuManager opens MainMenu, and
        // MainMenu's Start runs only on a later frame, so reading MainMenu.Instance after one step
        // may be too early.
        Engine.Steps(2);
        return scene;
    }

    static void Click(IPointerClickHandler target)
    {
        // The handler is called directly, with no raycast, so a covered target still gets the
        // click. A Unity Button ignores it when inactive or not interactable, which is why the
        // shop and equip test calls onClick itself. The step lets the menus react before the
        // caller asserts.
        target.OnPointerClick(new PointerEventData(EventSystem.current));
        Engine.Step();
    }

    static void Click(Component root, string path)
    {
        // The path is relative to root and may be nested, as in "TopBar/ButtonLeft". A wrong path
        // makes Find return null and the click throw.
        Click(root.transform.Find(path).GetComponent<Button>());
    }

    static void PressBack()
    {
        // The key is held for one frame and released on the next. Two PressBack calls in a row
        // then give two separate presses rather than one long hold.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Input.SetKey(KeyCode.Escape, false);
        Engine.Step();
    }

    /// <summary>The top open menu or dialog.</summary>
    static string TopMenu()
    {
        // The top menu is taken to be the last active child of MenuManager, so it relies on newly
        // opened menus being appended as the last sibling. "(Clone)" is stripped so an
        // instantiated "StageMenu(Clone)" compares as "StageMenu". Last throws if no child is
        // active.
        return MenuManager.Instance.transform.Cast<Transform>().Last(t => t.gameObject.activeSelf).name.Replace("(Clone)", "");
    }

    static string Text(Component part)
    {
        // GetComponentInChildren checks the component's own object first and skips inactive
        // children, so this reads the first visible label.
        return part.GetComponentInChildren<TextMeshProUGUI>().text;
    }

    static float VolumeOfButtonSound()
    {
        SoundManager.Instance.PlaySoundButton();
        // It plays the button sound, then reads the volume of the latest source whose one-shots
        // include that clip. This is where the saved sound volume becomes visible.
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Last(s => s.OneShots.Contains(SoundManager.Instance.soundButton.clip)).volume;
    }

    [Fact]
    public void BootstrapAppliesSavedVolumesPaysTheStoredBonusOnceAndLiftsTheProtectScreen()
    {
        PlayerPrefsManager.SetMusicVolume(0.5f);
        PlayerPrefsManager.SetSoundVolume(0.25f);
        PlayerPrefsManager.AddGolds(100);
        // With 100 gold already saved and a stored bonus of 250, the bootstrap should pay the
        // bonus once. The result is 100 + 250 = 350 shown and held, with the stored bonus back at
        // 0.
        PlayerPrefsManager.SetBonusCoins(250);
        MenuScene.Objects scene = OpenMainMenu();
        Engine.Advance(1f);
        AudioSource music = SoundManager.Instance.musicSource;
        Assert.True(music.isPlaying && music.clip == SoundManager.Instance.menuMusic.clip && music.volume == 0.5f);
        Assert.Equal(0.25f, VolumeOfButtonSound());
        Assert.Equal(0, PlayerPrefsManager.GetBonusCoins());
        Assert.Equal("350", Text(MainMenu.Instance.topBarMenu.buttonGold));
        // One second in, the protect screen is still up. After a further 1.5 seconds (2.5 in all)
        // it must be gone.
        Assert.True(scene.protectScreen.activeSelf);

        Engine.Advance(1.5f);
        Assert.False(scene.protectScreen.activeSelf);
        Assert.Equal(350, MoneySystem.Instance.GetCurrentGolds());
        AssertNoExceptions();
    }

    [Theory]
    [InlineData("ButtonStage1", "StageMenu")]
    [InlineData("ButtonQuest", "QuestMenu")]
    [InlineData("TopBar/ButtonLeft", "SettingMenu")]
    [InlineData("TopBar/ButtonGold", "BankMenu")]
    [InlineData("TopBar/ButtonRuby", "BankMenu")]
    public void MainMenuButtonsOpenTheirMenu(string button, string menu)
    {
        OpenMainMenu();
        // This checks the starting state, so a wrong result after the click cannot come from
        // another menu already being on top.
        Assert.Equal("MainMenu", TopMenu());
        Click(MainMenu.Instance, button);
        Assert.Equal(menu, TopMenu());
        AssertNoExceptions();
    }

    [Theory]
    [InlineData("ButtonShop", true, "SHOP")]
    [InlineData("ButtonEquip", false, "EQUIP")]
    public void ShopAndEquipButtonsOpenEquipMenuInTheirMode(string button, bool isShop, string title)
    {
        OpenMainMenu();
        // MainMenu hides its equip button at Start, so the click is the button's own call.
        MainMenu.Instance.transform.Find(button).GetComponent<Button>().onClick.Invoke();
        // The step lets EquipMenu open. Shop and equip share one EquipMenu, told apart only by
        // isShop and the bar title.
        Engine.Step();
        Assert.Equal(isShop, EquipMenu.Instance.isShop);
        Assert.Equal(title, EquipMenu.Instance.topBarMenu.barTitle.text);
        AssertNoExceptions();
    }

    /// <summary>
    /// With no progress only stage 1 shows. Completing stage 1 through level 16 adds stage 2, and
    /// completing stage 2 adds stage 3 as well.
    /// </summary>
    [Theory]
    [InlineData(0, 0, false, false)]
    [InlineData(1, 16, true, false)]
    [InlineData(2, 16, true, true)]
    public void StageButtonsShowOnlyWhenTheirStageIsUnlocked(int completedStage, int completedLevel, bool stage2, bool stage3)
    {
        PlayerPrefsManager.SetCompletedStage(completedStage);
        PlayerPrefsManager.SetCompletedLevel(completedLevel);
        OpenMainMenu();
        Assert.Equal(stage2, MainMenu.Instance.transform.Find("ButtonStage2").gameObject.activeSelf);
        Assert.Equal(stage3, MainMenu.Instance.transform.Find("ButtonStage3").gameObject.activeSelf);
        AssertNoExceptions();
    }

    [Fact]
    public void SettingSwitchesSaveTheVolumeAndSoundManagerAppliesItAtOnce()
    {
        OpenMainMenu();
        Engine.Advance(0.2f);
        Click(MainMenu.Instance.topBarMenu.buttonLeft);
        // One more frame passes before SettingMenu.Instance is read.
        Engine.Step();
        // Each switch toggles between full and zero volume. Music goes from 1 to 0 here and back
        // to 1 at the second click. Both the saved value and the live source must change in the
        // same step.
        Click(SettingMenu.Instance.musicSwitch);
        Assert.Equal(0f, PlayerPrefsManager.GetMusicVolume());
        Assert.Equal(0f, SoundManager.Instance.musicSource.volume);
        Click(SettingMenu.Instance.soundSwitch);
        Assert.Equal(0f, PlayerPrefsManager.GetSoundVolume());
        Assert.Equal(0f, VolumeOfButtonSound());
        Click(SettingMenu.Instance.musicSwitch);
        Assert.Equal(1f, PlayerPrefsManager.GetMusicVolume());
        Assert.Equal(1f, SoundManager.Instance.musicSource.volume);
        AssertNoExceptions();
    }

    [Fact]
    public void ADelayedLoopStartedAgainAfterASceneLoadEndsAtItsStop()
    {
        OpenMainMenu();
        AudioClip clip = new AudioClip { name = "no_ammo", length = 0.2f };
        SoundManager.Instance.PlayLoopSoundWithDelay(1, clip, 0.5f);
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        // The loop is started under id 1 both before and after the scene load, with a 0.2 s clip
        // and a 0.5 s delay. Stopping id 1 must end the loop started after the load, so no source
        // holds the clip among its one-shots at the end.
        SoundManager.Instance.PlayLoopSoundWithDelay(1, clip, 0.5f);
        Engine.Advance(1f);
        SoundManager.Instance.StopLoopSoundWithDelay(1);
        Engine.Advance(2f);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.OneShots.Contains(clip));
        AssertNoExceptions();
    }

    [Theory]
    [InlineData("ButtonRate", false)]
    [InlineData("ButtonQuit", true)]
    public void TheBackKeyOpensExitWhereRateOpensTheStoreAndQuitQuits(string button, bool quits)
    {
        OpenMainMenu();
        PressBack();
        PressBack();
        // The exit menu is expected only after the second back press.
        Assert.Equal("ExitMenu", TopMenu());
        Click(ExitMenu.Instance, button);
        // A null instance means the exit menu closed itself after either button.
        Assert.Null(ExitMenu.Instance);
        // Rate must open the store page for this app's own identifier exactly once. Quit opens
        // none and sets the quit request instead.
        Assert.Equal(quits ? 0 : 1, Application.OpenedURLs.Count(url => url == "market://details?id=" + Application.identifier));
        Assert.Equal(quits, Engine.QuitRequested);
        AssertNoExceptions();
    }

    /// <summary>Stage 1 with levels 1 (3 stars) and 2 (1 star) completed: levels 1 to 3 are open.</summary>
    static LevelButton[] OpenStage1()
    {
        PlayerPrefsManager.SetCompletedStage(1);
        PlayerPrefsManager.SetCompletedLevel(2);
        LevelManager.Instance.SaveIfNewRecord(1, 1, 900, 90, 0, 3);
        // The last argument of SaveIfNewRecord is the star count shown on the level buttons: 3 for
        // level 1 and 1 for level 2. With level 2 completed, level 3 is the next open one.
        LevelManager.Instance.SaveIfNewRecord(1, 2, 500, 50, 0, 1);
        OpenMainMenu();
        Click(MainMenu.Instance, "ButtonStage1");
        return StageMenu.Instance.levelButtons;
    }

    [Fact]
    public void StageMenuShowsLocksAndStarsAndPickingAnOpenLevelOpensEquipForIt()
    {
        LevelButton[] levels = OpenStage1();
        Sprite on = StageMenu.Instance.starOn, off = StageMenu.Instance.starOff;
        Assert.Equal("MEGA MALL", StageMenu.Instance.title.text);
        // Levels 1 to 3 are tappable and unlocked, and level 4 is locked.
        Assert.Equal(new[] { true, true, true, false }, levels.Take(4).Select(l => l.GetButton().interactable));
        Assert.Equal(new[] { false, false, false, true }, levels.Take(4).Select(l => l.IsLocked));
        // Level 1 shows three lit stars and level 2 one lit and two dim. Level 3, not yet played,
        // has its stars hidden.
        Assert.Equal(new[] { on, on, on, on, off, off }, levels.Take(2).SelectMany(l => l.stars).Select(s => s.sprite));
        Assert.DoesNotContain(levels[2].stars, star => star.enabled);

        Click(levels[2].GetButton());
        Assert.False(EquipMenu.Instance.isShop);
        Assert.Equal("LEVEL 3", Text(EquipMenu.Instance.levelNoti.transform));
        // Picking level 3 opens equip in level mode, labelled "LEVEL 3", and saves 3 as the
        // selected level.
        Assert.Equal(3, PlayerPrefsManager.GetSelectedLevel());
        AssertNoExceptions();
    }

    [Fact]
    public void TappingALockedLevelDoesNothing()
    {
        LevelButton[] levels = OpenStage1();
        Click(levels[4].GetButton());
        // levels[4] is level 5. Both a pointer click and a direct onClick call are tried, and
        // neither may leave StageMenu or change the selected level from 0.
        levels[4].GetButton().onClick.Invoke();
        Engine.Step();
        Assert.Equal("StageMenu", TopMenu());
        Assert.Equal(0, PlayerPrefsManager.GetSelectedLevel());
        AssertNoExceptions();
    }

    [Fact]
    public void AStageMenuKeptWhenClosedAndOpenedAgainOpensEquipOnceForATap()
    {
        LevelButton[] levels = OpenStage1();
        // Kept rather than destroyed, the same menu and its buttons come back on the second
        // opening. One tap must then log the open-equip event once, not once per opening.
        StageMenu.Instance.DestroyWhenClosed = false;
        Click(StageMenu.Instance.topBarMenu.buttonLeft);
        Click(MainMenu.Instance, "ButtonStage1");
        Click(levels[2].GetButton());
        Assert.Single(FirebaseAnalytics.Events, e => e.Name == FireBaseEvent.EVENT_OPEN_EQUIP_FROM_STAGE);
        AssertNoExceptions();
    }

    /// <summary>
    /// Without a saved streak the first day pays +100. One day after streak 2 gives day 2 and +300.
    /// A three-day gap resets to day 0 and +100. Day 5 shows "+5" but adds no gold.
    /// </summary>
    [Theory]
    [InlineData(null, 0, 0, "+100", 100)]
    [InlineData(1, 2, 2, "+300", 300)]
    [InlineData(3, 4, 0, "+100", 100)]
    [InlineData(1, 5, 5, "+5", 0)]
    public void ANewDayAdvancesTheStreakAndGrantsThatDaysReward(int? daysSinceLastBonus, int streak, int day, string shown, int gold)
    {
        if (daysSinceLastBonus.HasValue)
        {
            PlayerPrefsManager.SetInt("daily_bonus", streak);
            // The last bonus date is stored as MMddyyyy, moved back by the given number of days.
            PlayerPrefsManager.SetString("daily_bonus_day", DateTime.Now.AddDays(-daysSinceLastBonus.Value).ToString("MMddyyyy"));
        }
        OpenMainMenu(dailyBonus: true);
        Engine.Advance(1f);
        Assert.Equal(shown, DailyBonusMenu.Instance.rewardedText.text);
        Assert.Equal(gold, MoneySystem.Instance.GetCurrentGolds());
        // The saved streak becomes the day just granted plus one, and the checked icons run from
        // day 0 through that day.
        Assert.Equal(day + 1, PlayerPrefsManager.GetInt("daily_bonus", 0));
        Assert.Equal(Enumerable.Range(0, 7).Select(i => i <= day), DailyBonusMenu.Instance.items.Select(item => item.checkedIcon.gameObject.activeSelf));
        AssertNoExceptions();
    }

    [Fact]
    public void ASecondStartOnTheSameDayGrantsNothing()
    {
        OpenMainMenu(dailyBonus: true);
        Engine.Advance(1f);
        bool done = false;
        EventManager.Instance.AddListener<EventDailyBonusDone>(e => done = true);
        Click(DailyBonusMenu.Instance, "ButtonClaim");
        Assert.True(done && DailyBonusMenu.Instance == null);

        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        // After the scene reloads, its objects are built again on the same day. No bonus menu may
        // appear, and gold stays at the first day's 100.
        MenuScene.BuildObjects(dailyBonus: true);
        Engine.Advance(1f);
        Assert.Null(DailyBonusMenu.Instance);
        Assert.Equal(100, MoneySystem.Instance.GetCurrentGolds());
        AssertNoExceptions();
    }

    static List OpenQuests()
    {
        OpenMainMenu();
        Click(MainMenu.Instance, "ButtonQuest");
        // The quest rows are the children of this List component.
        return QuestMenu.Instance.GetComponentInChildren<List>();
    }

    static string RewardText()
    {
        return QuestMenu.Instance.GetComponentInChildren<RewardScoreFloatUI>().TextScore.text;
    }

    [Fact]
    public void QuestsShowTheirProgressAndClaimingOneShowsItsGoldAndRemovesIt()
    {
        List list = OpenQuests();
        // Row 0 is a finished quest and row 2 one in progress. Progress 6/20 gives a fill of 6 ÷
        // 20 = 0.3, and only the finished row's Claim button is interactable.
        Transform done = list.transform.GetChild(0), going = list.transform.GetChild(2);
        Assert.Equal(new[] { "20/20", "6/20" }, new[] { Text(done.Find("Completed")), Text(going.Find("Completed")) });
        Assert.Equal(0.3f, going.Find("Progress").GetComponent<Image>().fillAmount, 3);
        Assert.True(done.Find("Claim").GetComponent<Button>().interactable);
        Assert.False(going.Find("Claim").GetComponent<Button>().interactable);

        // Claiming row 2 shows its 500 gold and drops that quest. Six quests and six rows remain,
        // none paying 500.
        list.SelectItem(2);
        Engine.Step();
        Assert.Equal("+500 gold", RewardText());
        Assert.Equal(new[] { 100, 200, 350, 1000, 2000, 3000 }, QuestMenu.Instance.QuestList.Select(quest => quest.gold));
        Assert.Equal(6, list.transform.childCount);
        AssertNoExceptions();
    }

    [Fact]
    public void ClaimingARowBeyondTheQuestsRemovesTheQuestWhoseGoldItShowed()
    {
        List list = OpenQuests();
        // Two finished quests replace the list. Row 5 lies past both, and the claim still shows
        // B's 200 gold and removes B, leaving only A.
        QuestMenu.Instance.QuestList = new List<BaseQuestInfo> { new BaseQuestInfo("A", 100, 20, 20), new BaseQuestInfo("B", 200, 20, 20) };
        list.SelectItem(5);
        Engine.Step();
        Assert.Equal("+200 gold", RewardText());
        Assert.Equal(new[] { "A" }, QuestMenu.Instance.QuestList.Select(quest => quest.title));
        AssertNoExceptions();
    }

    /// <summary>
    /// From MainMenu, an intent reopens the named menu. With next_level the selected level moves
    /// on, either 3 to 4 or 16 to stage 2 level 1, though stage 3 level 16 stays put. An intent
    /// naming GamePlay leaves MainMenu on top and changes nothing.
    /// </summary>
    [Theory]
    [InlineData("MainMenu", "Stage", false, 3, "StageMenu", 1, 3)]
    [InlineData("MainMenu", "Equip", false, 3, "EquipMenu", 1, 3)]
    [InlineData("MainMenu", "Equip", true, 3, "EquipMenu", 1, 4)]
    [InlineData("MainMenu", "Equip", true, 16, "EquipMenu", 2, 1)]
    [InlineData("GamePlay", "Stage", true, 3, "MainMenu", 1, 3)]
    [InlineData("MainMenu", "Equip", true, 16, "EquipMenu", 3, 16, 3)]
    public void BackFromALevelTheIntentOpensItsMenuOnTheNextLevel(string scene, string openMenu, bool nextLevel, int level, string menu, int newStage, int newLevel, int stage = 1)
    {
        PlayerPrefsManager.SetSelectedStage(stage);
        PlayerPrefsManager.SetSelectedLevel(level);
        Intent intent = new Intent(scene);
        intent.PutExtra("open_menu", openMenu);
        // Extras are strings, so the flag is written as "true" or "false".
        intent.PutExtra("next_level", nextLevel.ToString().ToLower());
        // The extras are stored before the scene opens, so they are in place when the menus start.
        SceneLoader.PutExtras(intent);
        OpenMainMenu();
        Assert.Equal(menu, TopMenu());
        Assert.Equal(new[] { newStage, newLevel }, new[] { PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel() });
        if (menu == "EquipMenu")
        {
            Assert.Equal("LEVEL " + newLevel, Text(EquipMenu.Instance.levelNoti.transform));
        }
        AssertNoExceptions();
    }

    [Fact]
    public void WalletAddsAndWithdrawsAndTheTopBarFollows()
    {
        OpenMainMenu();
        TopBarMenu bar = MainMenu.Instance.topBarMenu;
        MoneySystem.Instance.AddGolds(500);
        MoneySystem.Instance.AddRubys(30);
        Assert.Equal(new[] { "500", "30" }, new[] { Text(bar.buttonGold), Text(bar.buttonRuby) });
        List<int> statuses = new List<int>();
        // The callbacks run before each withdraw call returns, since the status list is checked
        // without a step. The top bar updates at once as well.
        MoneySystem.Instance.WithdrawGolds(200, response => statuses.Add(response.status));
        Assert.Equal("300", Text(bar.buttonGold));
        // One OpCoin takes 300 gold and 10 rubies together: 300 − 300 = 0 and 30 − 10 = 20.
        MoneySystem.Instance.WithdrawOpCoin(new OpCoin(300, 10), response => statuses.Add(response.status));
        Assert.Equal(new[] { "0", "20" }, new[] { Text(bar.buttonGold), Text(bar.buttonRuby) });
        Assert.Equal(new[] { MoneySystem.STATUS_SUCCESS, MoneySystem.STATUS_SUCCESS }, statuses);
        AssertNoExceptions();
    }

    [Fact]
    public void AWithdrawalLargerThanTheBalanceAnswersNotEnoughAndChangesNothing()
    {
        PlayerPrefsManager.AddGolds(300);
        PlayerPrefsManager.AddRubys(20);
        List<int> statuses = new List<int>();
        MoneySystem.Instance.WithdrawGolds(301, response => statuses.Add(response.status));
        MoneySystem.Instance.WithdrawRubys(21, response => statuses.Add(response.status));
        // Gold covers 100, but 21 rubies exceed 20, so the combined withdrawal is refused as a
        // whole. Each of the three calls answers 1 and leaves both balances as they were.
        MoneySystem.Instance.WithdrawOpCoin(new OpCoin(100, 21), response => statuses.Add(response.status));
        Assert.Equal(new[] { 1, 1, 1 }, statuses);
        Assert.Equal(new[] { 300, 20 }, new[] { MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys() });
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DialogOkAndCancelRunTheirCallbackAndClose(bool ok)
    {
        OpenMainMenu();
        string answer = null;
        DialogMenu dialog = new DialogBuilder().SetTitle("NOTICE").SetMessage("Sure?")
            .SetOnPositiveButtonClick(() => answer = "ok").SetOnNegativeButtonClick(() => answer = "cancel").Show();
        Assert.Equal("NOTICE: Sure?", dialog.txtTitle.text + ": " + dialog.txtMessage.text);
        // OK runs the positive callback and Close the negative one. Either way the dialog closes.
        Click(ok ? dialog.btnOK : dialog.btnClose);
        Assert.Equal(ok ? "ok" : "cancel", answer);
        Assert.Null(DialogMenu.Instance);
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(true, "MainMenu")]
    [InlineData(false, "DialogMenu")]
    public void TheBackKeyClosesADialogOnlyWhenItIsCancelable(bool cancelable, string top)
    {
        OpenMainMenu();
        // Only a cancelable dialog lets the back key close it. Otherwise it stays on top.
        new DialogBuilder().SetTitle("NOTICE").SetCancelable(cancelable).Show();
        PressBack();
        Assert.Equal(top, TopMenu());
        AssertNoExceptions();
    }

    [Fact]
    public void ANotificationHidesItselfASecondAfterItsLastMessage()
    {
        OpenMainMenu();
        NotificationMenu.Show("SAVING", true);
        Engine.Advance(0.8f);
        // The second message arrives 0.8 s after the first. At 1.2 s the text is "SAVED" and still
        // showing, and by 1.9 s, 1.1 s after the last message, the notification is gone. So each
        // message restarts the one-second timer.
        NotificationMenu.Show("SAVED", true);
        Engine.Advance(0.4f);
        Assert.Equal("SAVED", NotificationMenu.Instance.txtMessage.text);
        Engine.Advance(0.7f);
        Assert.Null(NotificationMenu.Instance);
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(WarningType.Normal, "MessageNormal", "line_green")]
    [InlineData(WarningType.Dangerous, "MessageDangerous", "line_red")]
    public void AWarningFadesInItsColouredBannerAndFadesOut(WarningType type, string text, string line)
    {
        OpenMainMenu();
        // The warning prefab is added to the scene before WarningMenu.Show is called.
        MenuScene.Add(MenuScene.WarningMenuPrefab());
        WarningMenu.Show("BOSS IS COMING", type);
        Engine.Advance(0.7f);
        WarningMenu warning = WarningMenu.Instance;
        Assert.Equal(1f, warning.GetComponent<CanvasGroup>().alpha);
        // Only the banner text for the given type stays active, since GetComponentsInChildren
        // skips inactive children by default.
        Assert.Equal(new[] { text }, warning.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.name));
        Assert.Equal("BOSS IS COMING", Text(warning.transform.Find(text)));
        Assert.Equal(line, warning.imageLine.sprite.name);
        WarningMenu.Hide();
        // The 0.7 s after Hide covers the fade-out, after which the instance is gone.
        Engine.Advance(0.7f);
        Assert.Null(WarningMenu.Instance);
        AssertNoExceptions();
    }

    [Fact]
    public void ATapClosesTheDialogControllersDialogAndCallsBack()
    {
        DialogController controller = MenuScene.BuildDialogController();
        DialogScript closed = null;
        controller.ShowDialog("Hold the line!", dialog => closed = dialog);
        Assert.Equal("Hold the line!", controller.dialog.txtDialog.text);
        Click(controller.dialog.button);
        // The tap deactivates the dialog rather than destroying it, and hands the same dialog to
        // the callback.
        Assert.False(controller.dialog.gameObject.activeSelf);
        Assert.Same(controller.dialog, closed);
        AssertNoExceptions();
    }

    [Fact]
    public void TheLoadingSpinnerTurnsItsRotateGameObjectsWhileShown()
    {
        TestLoading loading = MenuScene.BuildLoadingSpinner();
        Engine.Advance(0.5f);
        float turned = loading.loadingSprites[1].transform.eulerAngles.z;
        // After 0.5 s the z angle lies between 340 and 359.9, a turn of between 0.1 and 20 degrees
        // in the negative direction.
        Assert.InRange(turned, 340f, 359.9f);
        loading.gameObject.SetActive(false);
        Engine.Advance(0.5f);
        // Once its object is deactivated, Unity no longer updates it, so the angle stays where it
        // was.
        Assert.Equal(turned, loading.loadingSprites[1].transform.eulerAngles.z, 3);
        AssertNoExceptions();
    }
}
