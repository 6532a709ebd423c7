// The tutorials (issue 9): a TutorialManager with its tuts, the menu tutorials that MenuSceneManager starts in the
// MainMenu scene that MenuScene builds, and the gameplay tutorials that GamePlayManager starts in the GamePlay scene
// that GamePlayScene builds; a tut is learned by tapping its highlighted (fake) button or by the player's own play.
using System;
using System.Linq;
using System.Reflection;
using AddComponent;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds its scene with the helpers below, steps frames through Engine and reads a tut's
/// progress back from PlayerPrefs. The menu tests cover the main path and the AK47 chain; the
/// gameplay tests cover the weapon, grenade and rescue tuts.
/// </summary>
public class TutorialTests : GameTest
{
    // ---- builder ----

    static TutorialManager Manager(Transform parent)
    {
        // The RectTransform lets the manager sit under UI parents. SetParent with false keeps its
        // local layout, and a null parent leaves it at the scene root.
        TutorialManager manager = new GameObject("TutorialManager", typeof(RectTransform)).AddComponent<TutorialManager>();
        manager.transform.SetParent(parent, false);
        return manager;
    }

    /// <summary>An inactive tut of that type under the manager: a FingerButtonTut reveals its hole, finger, dialog
    /// and fake button in turn, a ButtonTut shows its fake button, a plain BaseTut only itself.</summary>
    static T Tut<T>(TutorialManager manager, TUT_TYPE type) where T : BaseTut
    {
        // The tut's object starts inactive, so Shown reports false until the game itself activates
        // it.
        GameObject go = Part(manager, type.ToString(), false);
        T tut = go.AddComponent<T>();
        tut.tutType = type;
        ButtonTut buttonTut = tut as ButtonTut;
        if (buttonTut != null)
        {
            // A ButtonTut's fake button is created active, unlike the FingerButtonTut parts below.
            // Tap then waits only for the tut itself to be active.
            buttonTut.fakeButton = Part(tut, "FakeButton").AddComponent<Button>();
        }
        FingerButtonTut fingerTut = tut as FingerButtonTut;
        if (fingerTut != null)
        {
            fingerTut.holeBG = Part(tut, "Hole", false);
            fingerTut.finger = Part(tut, "Finger", false);
            fingerTut.dialog = Part(tut, "Dialog", false);
            // Tap waits for this button to be active in the hierarchy, so for a FingerButtonTut it
            // waits until the game has activated both the tut and this child.
            fingerTut.fakeButton = Part(tut, "FakeButton", false).AddComponent<Button>();
        }
        return tut;
    }

    static GameObject Part(Component parent, string name, bool active = true)
    {
        // Every part carries an Image, so it is a real UI graphic and can take a Button.
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(Image));
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>The MainMenu scene (with the first daily bonus: 100 gold), EquipMenu with its shop parts (a weapon
    /// row is a button that selects it), UpgradeDialog, the starter kit, an AK47 that unlocks for 300 gold and the
    /// menu tuts (the AK47 chain as ButtonTuts); run until MainMenu is open.</summary>
    static void OpenMenu(bool dailyBonus = true)
    {
        MenuScene.Build(dailyBonus);
        EquipMenu equip = MenuScene.ShopEquipMenuPrefab();
        // Reflection reads the private _listItem field of the weapon list panel. That row becomes
        // tappable below, so Click can select a weapon the way a player would.
        ListItemBase row = (ListItemBase)typeof(ListShopWeaponController).GetField("_listItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(equip.weaponListPanel);
        PlayerEquipmentsManager kit = Object.FindObjectOfType<PlayerEquipmentsManager>();
        using (Engine.PrefabScope())
        {
            row.gameObject.AddComponent<Button>().onClick.AddListener(row.Select);
            kit.m4a1Prefab = new GameObject("M4A1", typeof(Animator), typeof(Weapon_M4A1));
            kit.normalGrenadePrefab = new GameObject("NormalGrenade", typeof(Animator), typeof(NormalGrenadeMover), typeof(GrenadeNormal));
        }
        new GameObject("PlayerEquipmentContainer").AddComponent<PlayerEquipmentContainer>();
        // Only the EquipMenu entry is replaced, with the shop-equipped instance built above; every
        // other menu prefab stays in its place.
        MenuManager.Instance.menuPrefabs = MenuManager.Instance.menuPrefabs.Select(menu => menu is EquipMenu ? equip : menu).ToArray();
        MenuScene.Add(MenuScene.UpgradeDialogPrefab());
        // At 300, the 500 gold given in the AK47 chain test leaves 200 after the unlock, which
        // that test asserts. In the theory below, 300 gold equals the price and the chain does not
        // start.
        Object.FindObjectOfType<AK47Upgrader>().costToUnlock = new OpCoin(300, 0);

        // A null parent: the menu tuts live in their own root object rather than inside any menu.
        TutorialManager manager = Manager(null);
        // Tut(type) later finds each tut by type with Single, so every type here must be added
        // exactly once.
        foreach (TUT_TYPE type in new[] { TUT_TYPE.STAGE_BUTTON, TUT_TYPE.LEVEL_BUTTON, TUT_TYPE.UPGRADE_BUTTON, TUT_TYPE.START_BUTTON })
        {
            Tut<FingerButtonTut>(manager, type);
        }
        foreach (TUT_TYPE type in new[] { TUT_TYPE.AK47_BUTTON, TUT_TYPE.UNLOCK_BUTTON, TUT_TYPE.BUY_BUTTON, TUT_TYPE.EQUIP_BUTTON })
        {
            Tut<ButtonTut>(manager, type);
        }
        Engine.Steps(2);
    }

    /// <summary>Goes where the menu tut of that type shows: claims the daily bonus once the protect screen is gone,
    /// then taps stage 1 and level 1 on the way.</summary>
    static void Reach(TUT_TYPE type)
    {
        // The branches nest. STAGE_BUTTON stops after the bonus, LEVEL_BUTTON also taps stage 1,
        // and any later type also taps level 1, which opens the EquipMenu where the upgrade tut is
        // checked.
        Engine.Advance(2.5f);
        Click(DailyBonusMenu.Instance.transform.Find("ButtonClaim").GetComponent<Button>());
        if (type != TUT_TYPE.STAGE_BUTTON)
        {
            Click(MainMenu.Instance.GetBtnStage1());
            if (type != TUT_TYPE.LEVEL_BUTTON)
            {
                Click(StageMenu.Instance.levelButtons[0].GetButton());
            }
        }
        // This extra half second is the wait before the caller checks which tut is showing on the
        // reached screen.
        Engine.Advance(0.5f);
    }

    static void Click(Button button)
    {
        // Calling OnPointerClick directly runs the button's onClick only if it is active and
        // interactable, with no raycast needed. The step after it lets frame-based reactions run.
        button.OnPointerClick(new PointerEventData(EventSystem.current));
        Engine.Step();
    }

    static BaseTut Tut(TUT_TYPE type)
    {
        // The true argument includes inactive tuts, since a hidden tut is inactive. Single throws
        // when a type is absent, so after a tut is destroyed the tests scan all tuts directly
        // instead.
        return Object.FindObjectOfType<TutorialManager>().GetComponentsInChildren<BaseTut>(true).Single(tut => tut.tutType == type);
    }

    static bool Shown(TUT_TYPE type)
    {
        // activeSelf is the tut's own flag, whatever its parents' state, which matters for the
        // gameplay tuts placed under the GamePlayMenu.
        return Tut(type).gameObject.activeSelf;
    }

    /// <summary>The button a showing tut points at.</summary>
    static Button Target(TUT_TYPE type)
    {
        // A hidden tut fails here with its type named, before any cast below.
        Assert.True(Shown(type), type + " is not shown");
        BaseTut tut = Tut(type);
        // Any tut that is not a ButtonTut is cast as a FingerButtonTut. The plain gameplay tuts
        // for weapon and grenade are therefore never passed here.
        return tut is ButtonTut ? ((ButtonTut)tut).button : ((FingerButtonTut)tut).button;
    }

    /// <summary>Taps the tut's highlighted button (its fake button over the real one) once the tut has hooked it.</summary>
    static void Tap(TUT_TYPE type)
    {
        BaseTut tut = Tut(type);
        Button fake = tut is ButtonTut ? ((ButtonTut)tut).fakeButton : ((FingerButtonTut)tut).fakeButton;
        // The tut must have a completion callback set through ITutLearner and a visible fake
        // button. Clicking before that would press a button nothing listens to.
        StepUntil(() => ((ITutLearner)tut).OnLearningCompleted != null && fake.gameObject.activeInHierarchy, 2);
        Click(fake);
    }

    static bool Learned(TUT_TYPE type)
    {
        // For example, STAGE_BUTTON reads key TUT_STAGE_BUTTON. A missing key counts as 0, and
        // only 1 means learned.
        return PlayerPrefs.GetInt("TUT_" + type, 0) == 1;
    }

    // ---- menu tutorials ----

    [Fact]
    public void OnTheFirstVisitTheStageTutFollowsTheDailyBonusAndItsTapOpensStage1()
    {
        OpenMenu();
        // Without the bonus claimed, the stage tut stays hidden even after the same 2.5 seconds
        // Reach waits.
        Engine.Advance(2.5f);
        Assert.False(Shown(TUT_TYPE.STAGE_BUTTON));

        Reach(TUT_TYPE.STAGE_BUTTON);
        Assert.Same(MainMenu.Instance.GetBtnStage1(), Target(TUT_TYPE.STAGE_BUTTON));
        Tap(TUT_TYPE.STAGE_BUTTON);
        Assert.NotNull(StageMenu.Instance);
        // The tap on the fake button reached the real stage button, recording stage 1 as selected.
        Assert.Equal(1, PlayerPrefsManager.GetSelectedStage());
        Assert.True(Learned(TUT_TYPE.STAGE_BUTTON) && !Shown(TUT_TYPE.STAGE_BUTTON));
        AssertNoExceptions();
    }

    [Fact]
    public void TheStageMenuPointsTheLevelTutAtLevel1AndItsTapOpensItsEquipMenu()
    {
        // VISIT_GAME marks a later visit. The stage tut then stays hidden, as asserted below, and
        // the level tut is the one reached through stage 1.
        PlayerPrefs.SetInt("VISIT_GAME", 1);
        OpenMenu();
        Reach(TUT_TYPE.LEVEL_BUTTON);
        Assert.False(Shown(TUT_TYPE.STAGE_BUTTON));
        Assert.Same(StageMenu.Instance.levelButtons[0].GetButton(), Target(TUT_TYPE.LEVEL_BUTTON));

        Tap(TUT_TYPE.LEVEL_BUTTON);
        Assert.Equal("LEVEL 1", EquipMenu.Instance.levelNoti.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Assert.True(Learned(TUT_TYPE.LEVEL_BUTTON) && !Shown(TUT_TYPE.LEVEL_BUTTON));
        AssertNoExceptions();
    }

    [Fact]
    public void TheFirstEquipVisitShowsTheUpgradeTutThenTheStartTut()
    {
        PlayerPrefs.SetInt("VISIT_GAME", 1);
        // With the level tut already learned, reaching the EquipMenu leaves the upgrade tut as the
        // first tut to show there.
        PlayerPrefs.SetInt("TUT_LEVEL_BUTTON", 1);
        OpenMenu();
        Reach(TUT_TYPE.UPGRADE_BUTTON);
        Assert.Same(EquipMenu.Instance.weaponDetailPanel.GetUgradeBtn(), Target(TUT_TYPE.UPGRADE_BUTTON));
        Assert.False(Shown(TUT_TYPE.START_BUTTON));

        Tap(TUT_TYPE.UPGRADE_BUTTON);
        Assert.Equal("UPGRADE M4A1", UpgradeDialog.Instance.dialogTitle.text + " " + UpgradeDialog.Instance.weaponTitle.text);
        // The equip visit count reads 1 only after the upgrade tap, and only then is the start tut
        // expected on the start button.
        Assert.Equal(1, PlayerPrefs.GetInt("VISIT_EQUIP_COUNT", 0));
        Assert.Same(EquipMenu.Instance.buttonStartGame, Target(TUT_TYPE.START_BUTTON));

        Tap(TUT_TYPE.START_BUTTON);
        // Starting the game leaves exactly one active gun in the container.
        Assert.Single(PlayerEquipmentContainer.Instance.activeGuns);
        // The test only checks that the active scene stops being MainMenu, not which scene
        // follows.
        StepUntil(() => SceneManager.GetActiveScene().name != "MainMenu", 3);
        Assert.True(Learned(TUT_TYPE.UPGRADE_BUTTON) && Learned(TUT_TYPE.START_BUTTON));
        AssertNoExceptions();
    }

    [Fact]
    public void ALockedAffordableAK47RunsItsChainFromItsButtonToEquippingIt()
    {
        PlayerPrefs.SetInt("VISIT_GAME", 1);
        // An equip visit already counted skips the upgrade and start pair. The 500 gold added next
        // is more than the AK47's 300 price.
        PlayerPrefs.SetInt("VISIT_EQUIP_COUNT", 1);
        PlayerPrefsManager.AddGolds(500);
        // Without the daily bonus there is nothing to claim, so the equip button can be used right
        // after the 2.5 second wait.
        OpenMenu(false);
        Engine.Advance(2.5f);
        // Invoking onClick directly skips the interactable check that Click goes through.
        MainMenu.Instance.transform.Find("ButtonEquip").GetComponent<Button>().onClick.Invoke();
        StepUntil(() => Shown(TUT_TYPE.AK47_BUTTON), 2);
        WeaponShopDetail detail = EquipMenu.Instance.weaponDetailPanel;
        Assert.Same(EquipMenu.Instance.weaponListPanel.ak47Object.GetComponent<Button>(), Target(TUT_TYPE.AK47_BUTTON));

        Tap(TUT_TYPE.AK47_BUTTON);
        // Tapping the AK47 tut reaches the row's Select listener added in OpenMenu, so the AK47
        // row, index 1, becomes the selected one.
        Assert.Equal(1, EquipMenu.Instance.weaponListPanel.selectedIndex);
        Assert.Same(detail.GetUgradeBtn(), Target(TUT_TYPE.UNLOCK_BUTTON));
        Tap(TUT_TYPE.UNLOCK_BUTTON);
        Assert.Equal("UNLOCK AK47", UpgradeDialog.Instance.dialogTitle.text + " " + UpgradeDialog.Instance.weaponTitle.text);
        Assert.Same(UpgradeDialog.Instance.btnOK, Target(TUT_TYPE.BUY_BUTTON));
        Tap(TUT_TYPE.BUY_BUTTON);
        Assert.Equal(1, PlayerPrefs.GetInt("AK47_UNLOCK", 0));
        // 500 gold minus the 300 unlock price leaves 200.
        Assert.Equal(200, MoneySystem.Instance.GetCurrentGolds());
        Assert.Same(detail.GetEquipBtn(), Target(TUT_TYPE.EQUIP_BUTTON));
        Tap(TUT_TYPE.EQUIP_BUTTON);

        // The second equip slot now shows the AK47 sprite.
        Assert.Equal("AK47", EquipMenu.Instance.buttonAdds[1].image.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("AK47_FIRST_TIME_UPGRADE", 0));
        Assert.True(new[] { TUT_TYPE.AK47_BUTTON, TUT_TYPE.UNLOCK_BUTTON, TUT_TYPE.BUY_BUTTON, TUT_TYPE.EQUIP_BUTTON }.All(type => Learned(type) && !Shown(type)));
        AssertNoExceptions();
    }

    /// <summary>
    /// Each row breaks one condition for the chain. In order: the AK47 is already unlocked; 300
    /// gold only equals the price; it was already upgraded once; its first tut was already learned.
    /// </summary>
    [Theory]
    [InlineData("AK47_UNLOCK", 500)]
    [InlineData("", 300)]
    [InlineData("AK47_FIRST_TIME_UPGRADE", 500)]
    [InlineData("TUT_AK47_BUTTON", 500)]
    public void TheAK47ChainWaitsForALockedAK47WithGoldAboveItsPriceAndNoEarlierRun(string setKey, int gold)
    {
        PlayerPrefs.SetInt("VISIT_GAME", 1);
        PlayerPrefs.SetInt("VISIT_EQUIP_COUNT", 1);
        // An empty key sets no flag, leaving the gold amount as the only thing that differs.
        if (setKey != "") PlayerPrefs.SetInt(setKey, 1);
        PlayerPrefsManager.AddGolds(gold);
        OpenMenu(false);
        Engine.Advance(2.5f);
        MainMenu.Instance.transform.Find("ButtonEquip").GetComponent<Button>().onClick.Invoke();
        Engine.Advance(2f);
        Assert.False(Shown(TUT_TYPE.AK47_BUTTON));
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(TUT_TYPE.STAGE_BUTTON, false)]
    [InlineData(TUT_TYPE.STAGE_BUTTON, true)]
    [InlineData(TUT_TYPE.LEVEL_BUTTON, false)]
    [InlineData(TUT_TYPE.UPGRADE_BUTTON, false)]
    public void ACompletedOrMissingMenuTutNeverShows(TUT_TYPE type, bool missing)
    {
        // The stage case runs as a first visit. The others need VISIT_GAME so that the stage tut
        // cannot be the one showing.
        if (type != TUT_TYPE.STAGE_BUTTON) PlayerPrefs.SetInt("VISIT_GAME", 1);
        if (!missing) PlayerPrefs.SetInt("TUT_" + type, 1);
        // The upgrade case also marks the level tut learned, so the upgrade tut's own flag is all
        // that holds it back.
        if (type == TUT_TYPE.UPGRADE_BUTTON) PlayerPrefs.SetInt("TUT_LEVEL_BUTTON", 1);
        OpenMenu();
        // DestroyImmediate removes the tut at once, before Reach, so the game finds no tut of that
        // type to show.
        if (missing) Object.DestroyImmediate(Tut(type).gameObject);
        Reach(type);
        // Every remaining tut is checked, not just the one of that type.
        Assert.DoesNotContain(Object.FindObjectOfType<TutorialManager>().GetComponentsInChildren<BaseTut>(true), tut => tut.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("VISIT_EQUIP_COUNT", 0)); // so the start tut never follows either
        AssertNoExceptions();
    }

    // ---- gameplay tutorials ----

    /// <summary>The GamePlay scene of stage 1 at that level (its enemy intro seen) with a TutorialManager in the
    /// GamePlayMenu prefab: plain tuts for the weapon and the grenade, which the player learns, and a FingerButtonTut
    /// on the rescue (missile support) button; the player outlasts the zombies; run until play starts.</summary>
    static void Play(int level = 1, bool grenade = false)
    {
        // For example, level 3 sets 1-3_COUNT to 1.
        PlayerPrefsManager.SetInt("1-" + level + "_COUNT", 1);
        // The callback puts the tuts inside the GamePlayMenu used as the start menu and raises the
        // player's maximum health.
        GamePlayScene.Open(1, level, 2, false, () =>
        {
            GamePlayMenu menu = (GamePlayMenu)MenuManager.Instance.startMenu;
            using (Engine.PrefabScope())
            {
                TutorialManager manager = Manager(menu.transform);
                Tut<BaseTut>(manager, TUT_TYPE.USE_WEAPON);
                Tut<BaseTut>(manager, TUT_TYPE.USE_GRENADE);
                // Only the rescue tut gets a real button to point at: the missile support button.
                Tut<FingerButtonTut>(manager, TUT_TYPE.RESCUE_BUTTON).button = menu.buttonUseMissile;
            }
            Object.FindObjectOfType<PlayerController>().maxHealth = 100000;
        }, null, grenade ? new[] { ITEM_TYPE.NORMAL_GRENADE } : null);
        StepUntil(() => Finder.Instance.gamePlayerManager.IsPlaying());
    }

    /// <summary>Holds a finger on the field above the player for a few frames.</summary>
    static void Fire()
    {
        EasyTouch.TouchDown(new Vector2(640, 144));
        // The touch is held three frames, and one more frame after lifting lets the release be
        // handled before the caller checks anything.
        Engine.Steps(3);
        EasyTouch.TouchUp();
        Engine.Step();
    }

    /// <summary>Drags the grenade from its slot onto the field and lets go.</summary>
    static void Throw(InGameItemSlot slot)
    {
        EasyTouch.TouchDown(slot.transform.position);
        // The touch alone does not begin the slot's drag; OnBeginDrag is called directly, as in
        // WeaponTests.
        slot.OnBeginDrag(new PointerEventData(EventSystem.current));
        Engine.Step();
        // (640, 400) is a screen point on the field, above the starting touch used by Fire.
        EasyTouch.TouchMove(new Vector2(640, 400));
        Engine.Step();
        EasyTouch.TouchUp();
        Engine.Step();
    }

    [Fact]
    public void TheWeaponTutShowsWhenPlayFirstStartsAndCompletesWhenThePlayerFires()
    {
        Play();
        // The weapon tut appears between 0.4 and 0.6 seconds into play.
        Engine.Advance(0.4f);
        Assert.False(Shown(TUT_TYPE.USE_WEAPON));
        Engine.Advance(0.2f);
        Assert.True(Shown(TUT_TYPE.USE_WEAPON));

        Fire();
        // Firing does not mark the tut learned at once. It becomes learned within the next 0.6
        // seconds.
        Assert.False(Learned(TUT_TYPE.USE_WEAPON));
        Engine.Advance(0.6f);
        Assert.True(Learned(TUT_TYPE.USE_WEAPON) && !Shown(TUT_TYPE.USE_WEAPON));
        // Once learned, the player's OnLearningCompleted callback is cleared to null.
        Assert.Null(Finder.Instance.playerController.OnLearningCompleted);
        AssertNoExceptions();
    }

    [Fact]
    public void TheWeaponTutShowsOnlyOnceEvenIfNeverLearned()
    {
        // LEARN_WEAPON_TUT marks the tut as already shown. It then stays hidden for a whole
        // second, although TUT_USE_WEAPON is not set.
        PlayerPrefs.SetInt("LEARN_WEAPON_TUT", 1);
        Play();
        Engine.Advance(1f);
        Assert.False(Shown(TUT_TYPE.USE_WEAPON));
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(2, false)]
    public void TheRescueTutShowsOnStage1Level3After20SecondsAndComesBackUntilItsButtonIsTapped(int level, bool shows)
    {
        // The weapon tut is already learned, so it cannot hide or delay the tut under test.
        PlayerPrefs.SetInt("TUT_USE_WEAPON", 1);
        Play(level);
        // The tut is hidden at 19.5 seconds and shown at 20.5 on level 3. On level 2 it never
        // shows.
        Engine.Advance(19.5f);
        Assert.False(Shown(TUT_TYPE.RESCUE_BUTTON));
        Engine.Advance(1f);
        Assert.Equal(shows, Shown(TUT_TYPE.RESCUE_BUTTON));
        if (!shows) return;
        Assert.Same(Menu<GamePlayMenu>.Instance.buttonUseMissile, Target(TUT_TYPE.RESCUE_BUTTON));

        // KillAllTuts hides the tut only until the next frame, since its button has not been
        // tapped yet.
        Object.FindObjectOfType<TutorialManager>().KillAllTuts();
        Assert.False(Shown(TUT_TYPE.RESCUE_BUTTON));
        Engine.Step();
        Assert.True(Shown(TUT_TYPE.RESCUE_BUTTON));
        Tap(TUT_TYPE.RESCUE_BUTTON);
        // The tap reached the missile button, which opens the support dialog.
        Assert.Equal("CALL SUPPORT!", Dialog<DialogMenu>.Instance.txtTitle.text);
        Engine.Advance(1f);
        Assert.True(Learned(TUT_TYPE.RESCUE_BUTTON) && !Shown(TUT_TYPE.RESCUE_BUTTON));
        AssertNoExceptions();
    }

    [Fact]
    public void TheGrenadeTutShowsOnTheFirstFullChargeAndCompletesOnAThrowNotOnAShot()
    {
        PlayerPrefs.SetInt("TUT_USE_WEAPON", 1);
        Play(1, true);
        // With a grenade equipped, slot 0 is already fully charged when play starts, so the
        // grenade tut is up at once.
        InGameItemSlot slot = Object.FindObjectOfType<InGameItemList>().itemSlots[0];
        Assert.True(slot.IsEnable && Shown(TUT_TYPE.USE_GRENADE));

        // A shot neither completes nor hides the grenade tut; only a throw does.
        Fire();
        Engine.Advance(0.6f);
        Assert.True(Shown(TUT_TYPE.USE_GRENADE));
        Throw(slot);
        // The throw empties the slot.
        Assert.False(slot.IsEnable);
        Engine.Advance(0.3f);
        Assert.True(Learned(TUT_TYPE.USE_GRENADE) && !Shown(TUT_TYPE.USE_GRENADE));
        // Once the slot recharges, the grenade tut stays hidden because it is learned.
        StepUntil(() => slot.IsEnable, 2);
        Assert.False(Shown(TUT_TYPE.USE_GRENADE));
        AssertNoExceptions();
    }

    [Fact]
    public void TheWeaponTutHidesTheGrenadeTutWithoutCompletingIt()
    {
        // Neither tut is learned here, so the grenade tut shows at start. About 0.6 seconds later
        // the weapon tut replaces it without marking it learned.
        Play(1, true);
        Assert.True(Shown(TUT_TYPE.USE_GRENADE));
        Engine.Advance(0.6f);
        Assert.True(Shown(TUT_TYPE.USE_WEAPON) && !Shown(TUT_TYPE.USE_GRENADE) && !Learned(TUT_TYPE.USE_GRENADE));

        Fire();
        Engine.Advance(0.6f);
        Assert.True(Learned(TUT_TYPE.USE_WEAPON) && !Shown(TUT_TYPE.USE_WEAPON));
        // Learning the weapon tut does not bring the grenade tut back during this wait.
        Assert.False(Shown(TUT_TYPE.USE_GRENADE));
        AssertNoExceptions();
    }
}
