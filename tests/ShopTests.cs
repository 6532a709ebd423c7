// The shop and equipment jobs (issue 4), in the MainMenu scene that MenuScene builds with the kit it holds: the
// upgraders' prices, a prefab per weapon and grenade, PlayerEquipmentContainer, EquipMenu with its shop parts,
// UpgradeDialog and ShopMenu. Browse, unlock and upgrade, equip and start, the AK47, ShopMenu, EquipWeaponTest.
using System.Collections.Generic;
using System.Linq;
using AddComponent;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>What these jobs need beyond MenuScene.</summary>
static class ShopScene
{
    /// <summary>The MainMenu scene with the kit, run until MainMenu is open, EquipmentsStore has unlocked the starters
    /// and MenuSceneManager has refreshed the top bar.</summary>
    public static void Open()
    {
        // The upgraders and PlayerEquipmentsManager found by Prices and Kit are created by
        // MenuScene.Build, so it has to run first.
        MenuScene.Build();
        Prices();
        Kit(Object.FindObjectOfType<PlayerEquipmentsManager>());
        new GameObject("PlayerEquipmentContainer").AddComponent<PlayerEquipmentContainer>();
        // Only the EquipMenu entry is swapped for its shop variant. The other menu prefabs keep
        // their order.
        MenuManager.Instance.menuPrefabs = MenuManager.Instance.menuPrefabs
            .Select(menu => menu is EquipMenu ? MenuScene.ShopEquipMenuPrefab() : menu).ToArray();
        MenuScene.Add(MenuScene.ShopMenuPrefab());
        MenuScene.Add(MenuScene.UpgradeDialogPrefab());
        // The Loading scene between MainMenu and GamePlay holds its LoadingController.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Loading") SplashScene.BuildLoadingController();
        };
        // The 0.2 s of advance lets Awake and Start run on everything added above.
        Engine.Advance(0.2f);
    }

    /// <summary>A test scene without the menu: SpawnerManager, the upgraders and PlayerEquipmentsManager with the kit,
    /// PlayerEquipmentContainer and EquipWeaponTest with its forms.</summary>
    public static void Harness(WeaponTestingForm[] weapons, WeaponTestingForm[] items)
    {
        // Here the kit is built straight from the equipment manager that MenuScene.BuildEquipments
        // returns, and SpawnerManager gets an ObjectPool prefab.
        new GameObject("SpawnerManager").AddComponent<SpawnerManager>().ObjectPoolMain = Engine.Prefab("ObjectPool", typeof(ObjectPool));
        Kit(MenuScene.BuildEquipments());
        Prices();
        new GameObject("PlayerEquipmentContainer").AddComponent<PlayerEquipmentContainer>();
        EquipWeaponTest harness = new GameObject("EquipWeaponTest").AddComponent<EquipWeaponTest>();
        // AddComponent only runs Awake, so the forms are assigned here, before the next step runs
        // EquipWeaponTest's Start.
        harness.weaponTestingForms = weapons;
        harness.itemTestingForms = items;
    }

    /// <summary>The upgraders' inspector values: a gun costs 100 gold times (level + 1) and 300 gold to unlock, a
    /// grenade 50 gold times (level + 1) and 5 rubies to unlock; damage and ammo grow 10% a level.</summary>
    static void Prices()
    {
        foreach (BaseWeaponUpgrader<BaseWeaponInfor> gun in Object.FindObjectsOfType<BaseWeaponUpgrader<BaseWeaponInfor>>())
        {
            Price(gun, new OpCoin(100, 0), new OpCoin(300, 0));
            gun.baseFirerate = 0.2f;
            gun.fireRatePercentDecrease = 0.05f;
            // Clip size grows linearly. At level 3 it is 30 + 30 × 0.1 × 3 = 39, which the shop
            // shows as an ammo bar of 39/300.
            gun.baseAmmoInClip = 30;
            gun.maxAmorPercentPlus = 0.1f;
        }
        foreach (BaseItemUpgrader<BaseItemInfor> item in Object.FindObjectsOfType<BaseItemUpgrader<BaseItemInfor>>())
        {
            Price(item, new OpCoin(50, 0), new OpCoin(0, 5));
        }
    }

    static void Price<T>(BaseUpgrader<T> upgrader, OpCoin cost, OpCoin costToUnlock) where T : BaseInfor
    {
        upgrader.baseCost = cost;
        upgrader.costToUnlock = costToUnlock;
        upgrader.damPercentPlus = 0.1f;
        // The shop sprite is named after the upgrader's title, so the tests can identify rows by
        // sprite name. This needs at least one DisplaySprites entry.
        upgrader.displaySpritesList[0].shopSprite = new Sprite { name = upgrader.title + "_shop" };
    }

    /// <summary>PlayerEquipmentsManager's prefab per weapon and grenade.</summary>
    static void Kit(PlayerEquipmentsManager manager)
    {
        using (Engine.PrefabScope())
        {
            manager.m4a1Prefab = Gun<Weapon_M4A1>("M4A1");
            manager.ak47Prefab = Gun<Weapon_AK47>("AK47");
            manager.miniGunPrefab = Gun<Weapon_Minigun>("MiniGun");
            manager.chainSawPrefab = Gun<Weapon_ChainSaw>("ChainSaw");
            manager.shotGunPrefab = Gun<Weapon_ShootGun>("ShotGun");
            // ShotGun's prefab needs a child transform for boundRangeCollider, parented under the
            // gun, on top of the Animator and weapon component that Gun adds.
            manager.shotGunPrefab.GetComponent<Weapon_ShootGun>().boundRangeCollider = new GameObject("Range").transform;
            manager.shotGunPrefab.GetComponent<Weapon_ShootGun>().boundRangeCollider.SetParent(manager.shotGunPrefab.transform);
            manager.bladePrefab = Gun<Weapon_SawBlade>("BladeGun");
            manager.rocketLaucherPrefab = Gun<Weapon_Rocket>("Rocket");
            manager.flameGunPrefab = Gun<Weapon_FlameThrower>("FlameThrower");
            manager.normalGrenadePrefab = Grenade<GrenadeNormal>("NormalGrenade");
            manager.fireGrenadePrefab = Grenade<GrenadeMolotov>("FireGrenade");
            manager.iceGrenadePrefab = Grenade<GrenadeFreeze>("IceGrenade");
        }
    }

    static GameObject Gun<T>(string name) where T : BaseWeapon
    {
        // A gun prefab is just an Animator plus the weapon component. A grenade prefab also gets
        // NormalGrenadeMover.
        return new GameObject(name, typeof(Animator), typeof(T));
    }

    static GameObject Grenade<T>(string name) where T : BaseGrenade
    {
        return new GameObject(name, typeof(Animator), typeof(NormalGrenadeMover), typeof(T));
    }
}

public class ShopTests : GameTest
{
    static void Click(Button button)
    {
        button.OnPointerClick(new PointerEventData(EventSystem.current));
        // Unlike the mini-game Click, this steps one frame after the click, so the panels it opens
        // or refreshes are already in place when the test reads them.
        Engine.Step();
    }

    static string Label(Component part)
    {
        return part.GetComponentInChildren<TextMeshProUGUI>().text;
    }

    static T Part<T>(Component root, string path) where T : Component
    {
        // The path is relative to the given root. A missing child throws rather than returning
        // null.
        return root.transform.Find(path).GetComponent<T>();
    }

    static ListWeaponItem[] Rows(Component panel)
    {
        return panel.GetComponentInChildren<List>().GetComponentsInChildren<ListWeaponItem>();
    }

    /// <summary>Taps row i of a list (the shop lists or the slot picker).</summary>
    static void Select(Component panel, int row)
    {
        panel.GetComponentInChildren<List>().SelectItem(row);
        Engine.Step();
    }

    static void OpenShop()
    {
        Click(Part<Button>(MainMenu.Instance, "ButtonShop"));
        Engine.Step();
    }

    /// <summary>EquipMenu as the player reaches it to play: stage 1, level 1.</summary>
    static void OpenEquip()
    {
        Click(Part<Button>(MainMenu.Instance, "ButtonStage1"));
        Click(StageMenu.Instance.levelButtons[0].GetButton());
        Engine.Step();
    }

    static string[] Slots()
    {
        // An empty slot shows the "slot_empty" sprite. A filled slot shows the weapon's name.
        return EquipMenu.Instance.buttonAdds.Select(slot => slot.image.sprite.name).ToArray();
    }

    static string Dialog()
    {
        UpgradeDialog dialog = UpgradeDialog.Instance;
        // Gold or rubies are chosen by whichever price object is active, giving text such as
        // "UNLOCK AK47 300 gold".
        string price = dialog.Gold.gameObject.activeSelf ? Label(dialog.Gold) + " gold" : Label(dialog.Ruby) + " rubies";
        return dialog.dialogTitle.text + " " + dialog.weaponTitle.text + " " + price;
    }

    static int[] Wallet()
    {
        return new[] { MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys() };
    }

    static void Unlock(params string[] keys)
    {
        foreach (string key in keys) PlayerPrefs.SetInt(key, 1);
    }

    [Fact]
    public void EquipmentsStoreStartUnlocksTheStarterGunAndGrenadeOnly()
    {
        ShopScene.Open();
        string[] keys = { "M4A1_UNLOCK", "AK47_UNLOCK", "MINI_UNLOCK", "NOR_GRE_UNLOCK", "FIRE_GRE_UNLOCK", "ICE_GRE_UNLOCK" };
        // Only M4A1 and the normal grenade start unlocked.
        Assert.Equal(new[] { 1, 0, 0, 1, 0, 0 }, keys.Select(key => PlayerPrefs.GetInt(key, 0)));
        AssertNoExceptions();
    }

    [Fact]
    public void TheShopListsFillFromTheUpgradersAndARowShowsItsTitleStatBarsLevelAndLock()
    {
        Unlock("AK47_UNLOCK");
        PlayerPrefs.SetInt("AK47_LEVEL", 3);
        ShopScene.Open();
        OpenShop();
        EquipMenu menu = EquipMenu.Instance;
        ListWeaponItem[] guns = Rows(menu.weaponListPanel);
        Assert.Equal(new[] { "M4A1", "AK47", "CHAINSAW", "SHOTGUN", "MINIGUN", "ROCKET", "FLAME", "BLADE" }.Select(gun => gun + "_shop"), guns.Select(row => row.Image.sprite.name));
        // A white tint marks an unlocked row, which here is M4A1 plus the AK47 unlocked above.
        Assert.Equal(new[] { true, true, false, false, false, false, false, false }, guns.Select(row => row.Image.color == Color.white));
        Assert.Equal(new[] { true, false, false }, Rows(menu.itemListPanel).Select(row => row.Image.color == Color.white));

        Select(menu.weaponListPanel, 1);
        WeaponShopDetail detail = menu.weaponDetailPanel;
        Assert.Equal("AK47", Label(Part<Transform>(detail, "Title")));
        // The damage bar is damage over 5000. At level 3 that is 100 × 1.1³ = 133.1, giving a fill
        // of about 0.0266.
        Assert.Equal(100f * 1.1f * 1.1f * 1.1f / 5000f, Part<Image>(detail, "Damage").fillAmount, 5);
        Assert.Equal(39f / 300f, Part<Image>(detail, "Ammo").fillAmount, 5);
        Assert.Equal(0.4f, Part<Image>(detail, "Level").fillAmount, 5);
        Assert.Equal("row_selected", Rows(menu.weaponListPanel)[1].transform.Find("Background").GetComponent<Image>().sprite.name);
        Assert.True(detail.GetEquipBtn().gameObject.activeSelf);

        Select(menu.weaponListPanel, 2);
        // A locked row's upgrade button reads "Unlock" and its equip button is hidden.
        Assert.Equal("CHAINSAW Unlock", Label(Part<Transform>(detail, "Title")) + " " + Label(detail.GetUgradeBtn()));
        Assert.False(detail.GetEquipBtn().gameObject.activeSelf);
        AssertNoExceptions();
    }

    [Fact]
    public void OkInTheDialogUnlocksTheAK47ForItsPriceThenUpgradesItForTheLevelsCost()
    {
        PlayerPrefsManager.AddGolds(1000);
        ShopScene.Open();
        OpenShop();
        WeaponShopDetail detail = EquipMenu.Instance.weaponDetailPanel;
        Select(EquipMenu.Instance.weaponListPanel, 1);
        Click(detail.GetUgradeBtn());
        Assert.Equal("UNLOCK AK47 300 gold", Dialog());
        Click(UpgradeDialog.Instance.btnOK);
        Assert.Null(UpgradeDialog.Instance);
        // Unlocking charges the 300 gold, leaving 1000 − 300 = 700. The first upgrade then costs
        // 100 × (0 + 1), leaving 600.
        Assert.Equal(700, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(1, PlayerPrefs.GetInt("AK47_UNLOCK", 0));
        Assert.Equal(Color.white, Rows(EquipMenu.Instance.weaponListPanel)[1].Image.color);
        Assert.Equal("Upgrade", Label(detail.GetUgradeBtn()));
        Assert.True(detail.GetEquipBtn().gameObject.activeSelf);

        Click(detail.GetUgradeBtn());
        Assert.Equal("UPGRADE AK47 100 gold", Dialog());
        Assert.Equal("+0.20%", UpgradeDialog.Instance.DeltaPowerLevel1.text);
        Click(UpgradeDialog.Instance.btnOK);
        Assert.Equal(600, MoneySystem.Instance.GetCurrentGolds());
        // Only AK47's level moves. M4A1 stays at 0.
        Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("AK47_LEVEL", 0), PlayerPrefs.GetInt("M4A1_LEVEL", 0) });
        Assert.Equal(0.1f, Part<Image>(detail, "Level").fillAmount, 5);
        AssertNoExceptions();
    }

    [Fact]
    public void TooLittleGoldOpensTheNotEnoughDialogWhoseOkOpensTheBankAndNothingIsWithdrawn()
    {
        PlayerPrefsManager.AddGolds(100);
        ShopScene.Open();
        OpenShop();
        Select(EquipMenu.Instance.weaponListPanel, 1);
        Click(EquipMenu.Instance.weaponDetailPanel.GetUgradeBtn());
        Click(UpgradeDialog.Instance.btnOK);
        Assert.Equal("NOTICE", DialogMenu.Instance.txtTitle.text);
        Click(DialogMenu.Instance.btnOK);
        Assert.True(BankMenu.Instance != null && BankMenu.Instance.gameObject.activeSelf);
        // With 100 gold against a 300 gold unlock, the notice opens the bank and the wallet and
        // unlock key stay as they were.
        Assert.Equal(new[] { 100, 0 }, Wallet());
        Assert.Equal(0, PlayerPrefs.GetInt("AK47_UNLOCK", 0));
        AssertNoExceptions();
    }

    [Fact]
    public void AtMaxLevelTheUpgradeButtonHidesAndTheStoreAnswersMaxLevelForNothing()
    {
        PlayerPrefsManager.AddGolds(1000);
        PlayerPrefs.SetInt("M4A1_LEVEL", 6);
        ShopScene.Open();
        OpenShop();
        Assert.False(EquipMenu.Instance.weaponDetailPanel.GetUgradeBtn().gameObject.activeSelf);
        Response answer = null;
        Object.FindObjectOfType<EquipmentsStore>().UpgradeWeapon(EquipMenu.Instance.weaponInforList[0], (response, gun) => answer = response);
        // With M4A1 saved at level 6, the store answers status 2 "MAX LEVEL" and takes no gold.
        Assert.Equal("2 MAX LEVEL", answer.status + " " + answer.message);
        Assert.Equal(new[] { 1000, 6 }, new[] { MoneySystem.Instance.GetCurrentGolds(), PlayerPrefs.GetInt("M4A1_LEVEL", 0) });
        AssertNoExceptions();
    }

    [Fact]
    public void EquipFillsTheFirstEmptySlotAndThePickerReplacesOrClearsASlot()
    {
        Unlock("AK47_UNLOCK", "MINI_UNLOCK");
        ShopScene.Open();
        OpenEquip();
        EquipMenu menu = EquipMenu.Instance;
        Select(menu.weaponListPanel, 1);
        Click(menu.weaponDetailPanel.GetEquipBtn());
        // The second click adds no duplicate, so AK47 fills slot 1 once. Slots are saved as weapon
        // indexes, each followed by "/".
        Click(menu.weaponDetailPanel.GetEquipBtn());
        Assert.Equal(new[] { "M4A1", "AK47", "slot_empty", "slot_empty" }, Slots());
        Assert.Equal("0/1/", PlayerPrefs.GetString(PlayerPrefsManager.EQUIPED_WEAPON));

        Click(menu.buttonAdds[1]);
        ListEquipWeaponController picker = menu.floatingEquipPanel.listEquipWeaponController;
        // The picker lists a clear row first, then only unlocked weapons not already in a slot,
        // here just MINIGUN.
        Assert.Equal(new[] { "slot_clear", "MINIGUN" }, Rows(picker).Select(row => row.Image.sprite.name));
        Select(picker, 1);
        Assert.Equal(new[] { "M4A1", "MINIGUN", "slot_empty", "slot_empty" }, Slots());
        Assert.Equal("0/2/", PlayerPrefs.GetString(PlayerPrefsManager.EQUIPED_WEAPON));

        Click(menu.buttonAdds[1]);
        // Row 0 empties the slot, and the saved list drops its index.
        Select(picker, 0);
        Assert.Equal(new[] { "M4A1", "slot_empty", "slot_empty", "slot_empty" }, Slots());
        Assert.Equal("0/", PlayerPrefs.GetString(PlayerPrefsManager.EQUIPED_WEAPON));
        AssertNoExceptions();
    }

    [Fact]
    public void SavedSlotsComeBackAndStartBuildsTheKitIntoTheContainerAndLoadsTheLevel()
    {
        Unlock("AK47_UNLOCK", "MINI_UNLOCK", "FIRE_GRE_UNLOCK");
        PlayerPrefs.SetInt("AK47_LEVEL", 2);
        PlayerPrefsManager.SetEquipedWeapon(new List<WEAPON_TYPE> { WEAPON_TYPE.AK47, WEAPON_TYPE.MINIGUN });
        ShopScene.Open();
        OpenEquip();
        Assert.Equal(new[] { "AK47", "MINIGUN", "slot_empty", "slot_empty" }, Slots());

        Click(EquipMenu.Instance.buttonStartGame);
        StepUntil(() => SceneManager.GetActiveScene().name == "GamePlay");
        PlayerEquipmentContainer kit = PlayerEquipmentContainer.Instance;
        BaseWeapon[] guns = kit.activeGuns.Select(gun => gun.GetComponent<BaseWeapon>()).ToArray();
        Assert.Equal(new[] { typeof(Weapon_AK47), typeof(Weapon_Minigun) }, guns.Select(gun => gun.GetType()));
        // Values are rounded to 3 places. AK47 at level 2 is 100 × 1.1 × 1.1 = 121, and the level
        // 0 minigun stays at 100.
        Assert.Equal(new[] { 121f, 100f }, guns.Select(gun => (float)System.Math.Round(gun.damage, 3)));
        Assert.Equal(new[] { typeof(GrenadeNormal), typeof(GrenadeMolotov) }, kit.activeItems.Select(item => item.GetComponent<BaseGrenade>().GetType()));
        // Every built gun and grenade sits inactive under the container when GamePlay loads. The
        // unlocked fire grenade joins the normal one, and the locked ice grenade does not.
        Assert.All(kit.activeGuns.Concat(kit.activeItems), part => Assert.True(part != null && !part.activeSelf && part.transform.parent == kit.transform));
        Intent extras = SceneLoader.GetExtras();
        // Stage 1, level 1 is passed through the scene loader's extras.
        Assert.Equal("1 1", extras.GetString("stage") + " " + extras.GetString("level"));
        AssertNoExceptions();
    }

    [Fact]
    public void ShopMenuUnlocksAGrenadeForRubiesAndUpgradesAGunForGold()
    {
        PlayerPrefsManager.AddGolds(1000);
        PlayerPrefsManager.AddRubys(10);
        ShopScene.Open();
        ShopMenu.Show();
        Engine.Step();
        ShopMenu shop = ShopMenu.Instance;
        // ShopMenu lists all 8 guns and 3 grenades regardless of unlock state.
        Assert.Equal(new[] { 8, 3 }, new[] { Rows(shop.weaponListPanel).Length, Rows(shop.itemListPanel).Length });
        Select(shop.itemListPanel, 1);
        Click(Part<Button>(shop.itemDetailPanel, "ButtonUpgrade"));
        Assert.Equal("UNLOCK FIRE_GRENADE 5 rubies", Dialog());
        Click(UpgradeDialog.Instance.btnOK);
        // Unlocking a grenade takes 5 of the 10 rubies and no gold.
        Assert.Equal(new[] { 1000, 5 }, Wallet());
        Assert.Equal(1, PlayerPrefs.GetInt("FIRE_GRE_UNLOCK", 0));
        Assert.Equal("Upgrade", Label(Part<Button>(shop.itemDetailPanel, "ButtonUpgrade")));

        // No gun row is selected, yet the detail panel shows M4A1, so the first upgrade costs 100
        // gold.
        Click(shop.weaponDetailPanel.GetUgradeBtn());
        Assert.Equal("UPGRADE M4A1 100 gold", Dialog());
        Click(UpgradeDialog.Instance.btnOK);
        Assert.Equal(new[] { 900, 5 }, Wallet());
        Assert.Equal(1, PlayerPrefs.GetInt("M4A1_LEVEL", 0));
        Assert.Equal(0.1f, Part<Image>(shop.weaponDetailPanel, "Level").fillAmount, 5);
        AssertNoExceptions();
    }

    [Fact]
    public void ShopMenusNotEnoughNoticeOpensTheBankOnOk()
    {
        ShopScene.Open();
        ShopMenu.Show();
        Engine.Step();
        Select(ShopMenu.Instance.weaponListPanel, 1);
        Click(ShopMenu.Instance.weaponDetailPanel.GetUgradeBtn());
        Click(UpgradeDialog.Instance.btnOK);
        Click(DialogMenu.Instance.btnOK);
        Assert.True(BankMenu.Instance != null && BankMenu.Instance.gameObject.activeSelf);
        // After OK the notice is gone and the bank is shown.
        Assert.Null(DialogMenu.Instance);
        Assert.Equal(0, PlayerPrefs.GetInt("AK47_UNLOCK", 0));
        AssertNoExceptions();
    }

    static WeaponTestingForm Form(string name, int level, bool active)
    {
        return new WeaponTestingForm { WeaponName = name, Level = level, IsActive = active };
    }

    [Fact]
    public void EquipWeaponTestBuildsTheNamedGunsAndGrenadesAtTheirLevelsWithoutTheMenu()
    {
        // The inactive M4A1 form is skipped, and "ShootGun" builds the shotgun.
        ShopScene.Harness(new[] { Form("AK47", 2, true), Form("M4A1", 0, false), Form("ShootGun", 1, true) }, new[] { Form("NormalGrenade", 3, true) });
        Engine.Step();
        PlayerEquipmentContainer kit = PlayerEquipmentContainer.Instance;
        BaseWeapon[] guns = kit.activeGuns.Select(gun => gun.GetComponent<BaseWeapon>()).ToArray();
        Assert.Equal(new[] { typeof(Weapon_AK47), typeof(Weapon_ShootGun) }, guns.Select(gun => gun.GetType()));
        Assert.Equal(new[] { 121f, 110f }, guns.Select(gun => (float)System.Math.Round(gun.damage, 3)));
        // Current ammo is ten clips: 30 × 1.2 = 36 at level 2 and 30 × 1.1 = 33 at level 1.
        Assert.Equal(new[] { 10 * 36, 10 * 33 }, guns.Select(gun => gun.CurrentAmmo));
        BaseGrenade grenade = kit.activeItems.Single().GetComponent<BaseGrenade>();
        Assert.True(grenade is GrenadeNormal && !grenade.gameObject.activeSelf);
        // A level 3 grenade has 100 × 1.1³ = 133.1 damage.
        Assert.Equal(133.1f, grenade.damage, 3);
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EquipWeaponTestHandsOverOnlyWhatItBuiltAlsoWithoutAnEquipmentsManager(bool manager)
    {
        // An unknown name builds nothing. Without a PlayerEquipmentsManager nothing is handed over
        // at all, and no exception is raised.
        ShopScene.Harness(new[] { Form("WeaponName", 0, true), Form("AK47", 0, true) }, new[] { Form("WeaponName", 0, true) });
        if (!manager) Object.DestroyImmediate(Object.FindObjectOfType<PlayerEquipmentsManager>());
        Engine.Step();
        PlayerEquipmentContainer kit = PlayerEquipmentContainer.Instance;
        Assert.Equal(manager ? new[] { "AK47" } : new string[0], kit.activeGuns.Select(gun => gun.GetComponent<BaseWeapon>().title));
        Assert.Empty(kit.activeItems);
        AssertNoExceptions();
    }

    [Fact]
    public void AGunLevelGivesTheSameStatsStepByStepOrAtOnceAndCostsTheBaseTimesLevelPlusOne()
    {
        AK47Upgrader gun = new GameObject("AK47").AddComponent<AK47Upgrader>();
        // An empty sprite list lets the upgrader run with no shop sprites.
        gun.displaySpritesList = new DisplaySprites[0];
        gun.baseCost = new OpCoin(100, 2);
        gun.damPercentPlus = 0.1f;
        gun.baseFirerate = 0.2f;
        gun.fireRatePercentDecrease = 0.05f;
        gun.baseAmmoInClip = 30;
        gun.maxAmorPercentPlus = 0.1f;
        BaseWeaponInfor atOnce = gun.GetInfor(3);
        gun.GetInfor(1);
        gun.GetInfor(2);
        BaseWeaponInfor stepped = gun.GetInfor(3);
        // Building levels 1 and 2 first must not change level 3's stats. The result has to match
        // the direct GetInfor(3).
        Assert.Equal(new object[] { atOnce.damage, atOnce.fireRate, atOnce.ammoInClip }, new object[] { stepped.damage, stepped.fireRate, stepped.ammoInClip });
        // The cost is the base times (level + 1): 100 × 4 = 400 gold and 2 × 4 = 8 rubies.
        Assert.Equal(new[] { 400, 8 }, new[] { stepped.cost.gold, stepped.cost.ruby });
        AssertNoExceptions();
    }

    [Fact]
    public void AnAmmoDropGivesItsConfiguredAmmoBoostAtItsLevel()
    {
        PlayerPrefs.SetInt("ITEM01_LEVEL", 2);
        ItemDrop01Upgrader drop = new GameObject("ItemDrop01").AddComponent<ItemDrop01Upgrader>();
        drop.displaySpritesList = new DisplaySprites[0];
        // One step lets the upgrader read ITEM01_LEVEL before GetCurrentInfor is checked.
        Engine.Step();
        Assert.Equal(0.5f, drop.GetCurrentInfor().ammoIncreasingPercent);
        AssertNoExceptions();
    }
}
