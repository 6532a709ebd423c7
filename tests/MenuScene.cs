// The engine's part for the MainMenu scene (scenes are not written): builds the objects it holds and sets their
// inspector fields, one method per prefab, so that a test builds just what it needs or adds prefabs of its own.
// Each menu prefab holds its own TopBarMenu, as a prefab cannot point at a scene object.
using System.Linq;
using System.Reflection;
using AddComponent;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the MainMenu scene in code for the tests. Build runs LoadFromSplash, which builds the
/// Splash managers, gives the SoundManager the menu clips, loads MainMenu and steps one frame. It
/// then runs BuildObjects, which adds the loading controller, the ads, the equipment store, the
/// MenuManager with its menu and dialog prefabs, the protect screen, the scene manager, the intent
/// handler and, if asked, the daily bonus. Each prefab method builds inside Engine.PrefabScope from
/// shared part helpers: Ui makes a UI object, Btn a button, Label a text child, and Set writes
/// private serialized fields by reflection. Screens that BuildMenuManager leaves out are appended
/// afterwards with Add.
/// </summary>
public static class MenuScene
{
    /// <summary>The scene objects a test touches (menus are reached through their static Instance).</summary>
    public class Objects
    {
        public MenuManager menuManager;
        public MenuSceneManager sceneManager;
        /// <summary>
        /// The same ProtectScreen object is also handed to the MenuSceneManager in BuildObjects.
        /// </summary>
        public GameObject protectScreen;
    }

    /// <summary>The MainMenu scene as the game reaches it from the Splash; MenuManager opens MainMenu on the next frame.</summary>
    public static Objects Build(bool dailyBonus = false)
    {
        // The scene's own objects are made after the load and its frame have run, apart from the
        // managers the Splash build keeps.
        LoadFromSplash();
        return BuildObjects(dailyBonus);
    }

    /// <summary>The Splash scene's persistent managers (with the menu's clips), kept through the load of MainMenu.</summary>
    public static void LoadFromSplash()
    {
        SplashScene.Build();
        // The menu's clips go onto the SoundManager that the Splash build made, before the scene
        // load.
        SoundManager sound = SoundManager.Instance;
        sound.soundEquipWeapon = Clip("equip_weapon");
        sound.soundBuySuccess = Clip("buy_success");
        sound.soundUpgradeSuccess = Clip("upgrade_success");
        SceneManager.LoadScene("MainMenu");
        // One frame lets the MainMenu load take effect before the caller builds into it.
        Engine.Step();
    }

    /// <summary>The MainMenu scene's own objects (also after a reload); dailyBonus adds the DailyBonusController.</summary>
    public static Objects BuildObjects(bool dailyBonus = false)
    {
        SplashScene.BuildLoadingController();
        BuildAds();
        BuildEquipments();
        Objects scene = new Objects();
        scene.menuManager = BuildMenuManager();
        // ProtectScreen carries an Image component.
        scene.protectScreen = new GameObject("ProtectScreen", typeof(Image));
        scene.sceneManager = new GameObject("MenuSceneManager").AddComponent<MenuSceneManager>();
        scene.sceneManager.protectScreen = scene.protectScreen;
        new GameObject("MainMenuIntentHandler").AddComponent<MainMenuIntentHandler>();
        if (dailyBonus)
        {
            new GameObject("DailyBonusController").AddComponent<DailyBonusController>();
        }
        return scene;
    }

    /// <summary>The Finder and the AdsController with its four networks (the test one with its AdsTest prefab).</summary>
    public static AdsController BuildAds()
    {
        GameObject go = new GameObject("AdsController");
        AdsController ads = go.AddComponent<AdsController>();
        // All four networks are components on the controller's own object, each stored in its
        // field on the AdsController.
        ads.unityAds = go.AddComponent<UnityAds>();
        ads.vungleAds = go.AddComponent<VungleAds>();
        ads.admobAds = go.AddComponent<AdmobAds>();
        ads.testAds = go.AddComponent<TestAds>();
        using (Engine.PrefabScope())
        {
            // The test network's screen is a root prefab with a message text, an ad image and four
            // buttons. Only its GameObject is handed to testAds.OpAds.
            AdsTest fake = Ui<AdsTest>(null, "AdsTest");
            fake.messageText = Ui<Text>(fake, "Message");
            fake.ads = Ui<Image>(fake, "Ads");
            fake.btnShow = Btn(fake, "Show");
            fake.btnQuit = Btn(fake, "Quit");
            fake.btnFinish = Btn(fake, "Finish");
            fake.btnFailToLoad = Btn(fake, "FailToLoad");
            ads.testAds.OpAds = fake.gameObject;
        }
        new GameObject("Finder").AddComponent<Finder>();
        return ads;
    }

    /// <summary>The EquipmentsStore with the upgraders under it and the PlayerEquipmentsManager (without weapon prefabs).</summary>
    public static PlayerEquipmentsManager BuildEquipments()
    {
        // Each upgrader becomes a child of the store, named after its enum value: eight weapons
        // and three grenades.
        Transform store = new GameObject("EquipmentsStore").AddComponent<EquipmentsStore>().transform;
        Weapon<M4A1Upgrader>(store, WEAPON_TYPE.M4A1);
        Weapon<AK47Upgrader>(store, WEAPON_TYPE.AK47);
        Weapon<MiniGunUpgrader>(store, WEAPON_TYPE.MINIGUN);
        Weapon<ChainsawUpgrader>(store, WEAPON_TYPE.CHAINSAW);
        Weapon<BladeGunUpgrader>(store, WEAPON_TYPE.BLADE);
        Weapon<ShotGunUpgrader>(store, WEAPON_TYPE.SHOTGUN);
        Weapon<RocketLaucherUpgrader>(store, WEAPON_TYPE.ROCKET);
        Weapon<FlameGunUpgrader>(store, WEAPON_TYPE.FLAME);
        Item<NormalGrenadeUpgrader>(store, ITEM_TYPE.NORMAL_GRENADE);
        Item<FireGrenadeUpgrader>(store, ITEM_TYPE.FIRE_GRENADE);
        Item<IceGrenadeUpgrader>(store, ITEM_TYPE.ICE_GRENADE);
        // The PlayerEquipmentsManager is created only after the whole store is filled.
        return new GameObject("PlayerEquipmentsManager").AddComponent<PlayerEquipmentsManager>();
    }

    static void Weapon<T>(Transform store, WEAPON_TYPE type) where T : BaseWeaponUpgrader<BaseWeaponInfor>
    {
        // The enum's text is the title. WEAPON_TYPE.AK47, for example, makes an object "AK47" with
        // title "AK47" and an equip sprite named "AK47", and its type field is then set to AK47.
        Upgrader<T, BaseWeaponInfor>(store, type.ToString()).type = type;
    }

    static void Item<T>(Transform store, ITEM_TYPE type) where T : BaseItemUpgrader<BaseItemInfor>
    {
        Upgrader<T, BaseItemInfor>(store, type.ToString()).type = type;
    }

    static T Upgrader<T, TInfor>(Transform store, string title) where T : BaseUpgrader<TInfor> where TInfor : BaseInfor
    {
        // This is shared by weapons and items. It creates the object, parents it to the store and
        // gives it a single DisplaySprites entry whose equip sprite is named after the title.
        T upgrader = new GameObject(title).AddComponent<T>();
        upgrader.transform.SetParent(store);
        upgrader.title = title;
        upgrader.displaySpritesList = new[] { new DisplaySprites { equipSprite = Sprite(title) } };
        return upgrader;
    }

    /// <summary>The MenuManager with the scene's menu and dialog prefabs; MainMenu is the menu it opens first.</summary>
    public static MenuManager BuildMenuManager()
    {
        MenuManager manager = new GameObject("MenuManager", typeof(Canvas)).AddComponent<MenuManager>();
        // The start menu is the same object that heads menuPrefabs, so it is also found in the
        // list.
        manager.startMenu = MainMenuPrefab();
        // The lists hold five menus and five dialogs.
        manager.menuPrefabs = new Menu[] { manager.startMenu, StageMenuPrefab(), EquipMenuPrefab(), QuestMenuPrefab(), BankMenuPrefab() };
        manager.dialogPrefabs = new Dialog[] { SettingMenuPrefab(), ExitMenuPrefab(), DialogMenuPrefab(), NotificationMenuPrefab(), DailyBonusMenuPrefab() };
        return manager;
    }

    /// <summary>Adds a prefab that another job needs to MenuManager's lists.</summary>
    public static void Add(Menu prefab)
    {
        // Append builds a new array from MenuManager.Instance, so a live manager must exist first.
        // It does not check for duplicates, so adding a prefab twice lists it twice.
        MenuManager.Instance.menuPrefabs = MenuManager.Instance.menuPrefabs.Append(prefab).ToArray();
    }

    public static void Add(Dialog prefab)
    {
        MenuManager.Instance.dialogPrefabs = MenuManager.Instance.dialogPrefabs.Append(prefab).ToArray();
    }

    // ---- menu prefabs ----

    public static MainMenu MainMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            // A null parent makes the menu a root object, and every part below is parented to it.
            MainMenu menu = Ui<MainMenu>(null, "MainMenu");
            menu.topBarMenu = TopBar(menu);
            // Set stores the button's GameObject, not the Button, in the private field. The
            // listener goes to the prefab's own handler method.
            Set(menu, "btnShop", Btn(menu, "ButtonShop", menu.OnShopButtonClick).gameObject);
            Set(menu, "btnEquip", Btn(menu, "ButtonEquip", menu.OnEquipButtonClick).gameObject);
            Set(menu, "btnCinema", Btn(menu, "ButtonCinema", menu.OnCinemaButtonClick).gameObject);
            // The inspector passes each stage button's stage; the call goes to the live MainMenu.
            Set(menu, "btnStage1", Btn(menu, "ButtonStage1", () => MainMenu.Instance.OnStageButtonClick(1)).gameObject);
            Set(menu, "btnStage2", Btn(menu, "ButtonStage2", () => MainMenu.Instance.OnStageButtonClick(2)).gameObject);
            Set(menu, "btnStage3", Btn(menu, "ButtonStage3", () => MainMenu.Instance.OnStageButtonClick(3)).gameObject);
            // The quest button gets a listener but no field.
            Btn(menu, "ButtonQuest", menu.OnQuestButtonClick);
            // The panel's source is the menu's name, here "MainMenu".
            Set(menu, "firstTimePurchasePanel", FirstTimePurchase(menu));
            return menu;
        }
    }

    public static StageMenu StageMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            StageMenu menu = Ui<StageMenu>(null, "StageMenu");
            menu.topBarMenu = TopBar(menu);
            menu.title = Ui<TextMeshProUGUI>(menu, "Title");
            menu.defaultUnlockedImage = Sprite("level_unlocked");
            menu.defaultLockedImage = Sprite("level_locked");
            menu.defaultLockedPressedImage = Sprite("level_locked_pressed");
            menu.starOn = Sprite("star_on");
            menu.starOff = Sprite("star_off");
            // There is one LevelButton for each level of the first stage in GameConfig. Index i is
            // named Level(i+1), and each button has a title and three star images.
            menu.levelButtons = new LevelButton[GameConfig.Instance.levelOfStages[0]];
            for (int i = 0; i < menu.levelButtons.Length; i++)
            {
                LevelButton level = Btn(menu, "Level" + (i + 1)).gameObject.AddComponent<LevelButton>();
                level.title = Ui<TextMeshProUGUI>(level, "Title").gameObject;
                level.stars = new[] { Ui<Image>(level, "Star1"), Ui<Image>(level, "Star2"), Ui<Image>(level, "Star3") };
                menu.levelButtons[i] = level;
            }
            return menu;
        }
    }

    /// <summary>EquipMenu as far as the main menu needs it: four weapon slots, the start button and the level notice.</summary>
    public static EquipMenu EquipMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            EquipMenu menu = Ui<EquipMenu>(null, "EquipMenu");
            menu.topBarMenu = TopBar(menu);
            menu.buttonStartGame = Btn(menu, "ButtonStartGame");
            menu.defaultButtonSprite = Sprite("slot_empty");
            menu.clearEquipSprite = Sprite("slot_clear");
            // The four slots all start with the empty-slot sprite.
            menu.buttonAdds = new Button[4];
            for (int i = 0; i < menu.buttonAdds.Length; i++)
            {
                menu.buttonAdds[i] = Btn(menu, "Slot" + (i + 1));
                menu.buttonAdds[i].image.sprite = menu.defaultButtonSprite;
            }
            menu.levelNoti = Ui<Image>(menu, "LevelNoti").gameObject;
            // The notice's text child is not stored in any field.
            Ui<TextMeshProUGUI>(menu.levelNoti.transform, "Text");
            Set(menu, "firstTimePurchasePanel", FirstTimePurchase(menu));
            return menu;
        }
    }

    public static QuestMenu QuestMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            QuestMenu menu = Ui<QuestMenu>(null, "QuestMenu");
            menu.topBarMenu = TopBar(menu);
            Set(menu, "_list", Ui<List>(menu, "List"));
            // The row has a null parent, so it is a separate root prefab that the list copies. It
            // is stored in the menu's _listItem.
            ListQuestItem row = Ui<ListQuestItem>(null, "QuestRow");
            Set(row, "_title", Ui<TextMeshProUGUI>(row, "Title"));
            Set(row, "_claim", Label(Btn(row, "Claim")));
            Set(row, "_completed", Ui<TextMeshProUGUI>(row, "Completed"));
            Set(row, "_progress", Ui<Image>(row, "Progress"));
            Set(row, "_goldIcon", Btn(row, "GoldIcon"));
            Set(menu, "_listItem", row);
            // The floating reward text has an Animation and a Rigidbody. Its Animation holds a
            // one-second clip named "float".
            RewardScoreFloatUI reward = new GameObject("RewardText", typeof(Animation), typeof(Rigidbody)).AddComponent<RewardScoreFloatUI>();
            reward.GetComponent<Animation>().clip = new AnimationClip { name = "float", length = 1f };
            reward.TextScore = Ui<Text>(reward, "Text");
            menu.scoreTextRewardPrefab = reward.gameObject;
            return menu;
        }
    }

    public static BankMenu BankMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            BankMenu menu = Ui<BankMenu>(null, "BankMenu");
            menu.buttonClose = Btn(menu, "ButtonClose");
            // Each product id is both the button's object name and its IAPButton productId.
            menu.purchaseButtons = new[] { Product(menu, "gold_1k"), Product(menu, "ruby_20") };
            return menu;
        }
    }

    /// <summary>EquipMenu with its shop parts as well: the weapon and item lists with their detail panels and the slot picker.</summary>
    public static EquipMenu ShopEquipMenuPrefab()
    {
        // The plain EquipMenu is built first in its own scope, and the shop parts are then added
        // to it in a second scope.
        EquipMenu menu = EquipMenuPrefab();
        using (Engine.PrefabScope())
        {
            menu.bottomBarMenu = Ui<Image>(menu, "BottomBar").gameObject;
            menu.weaponListPanel = WeaponList(menu);
            menu.weaponDetailPanel = WeaponDetail(menu);
            menu.itemListPanel = ItemList(menu);
            menu.itemDetailPanel = ItemDetail(menu);
            menu.floatingEquipPanel = Ui<FloatingEquipPanel>(menu, "FloatingEquipPanel");
            menu.floatingEquipPanel.indicator = Ui<Image>(menu.floatingEquipPanel, "Indicator");
            ListEquipWeaponController picker = Ui<ListEquipWeaponController>(menu.floatingEquipPanel, "Picker");
            Set(picker, "_list", Ui<List>(picker, "List"));
            // The slot picker lists its rows from its own PickerRow prefab.
            Set(picker, "_listItem", Row("PickerRow"));
            menu.floatingEquipPanel.listEquipWeaponController = picker;
            // The floating equip panel starts inactive.
            menu.floatingEquipPanel.gameObject.SetActive(false);
            return menu;
        }
    }

    /// <summary>The other shop screen: the same lists and detail panels under a top bar.</summary>
    public static ShopMenu ShopMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            ShopMenu menu = Ui<ShopMenu>(null, "ShopMenu");
            menu.topBarMenu = TopBar(menu);
            // The panels are the same ones EquipMenu's shop uses, built by the same helpers.
            menu.weaponListPanel = WeaponList(menu);
            menu.weaponDetailPanel = WeaponDetail(menu);
            menu.itemListPanel = ItemList(menu);
            menu.itemDetailPanel = ItemDetail(menu);
            return menu;
        }
    }

    // ---- dialog prefabs ----

    public static SettingMenu SettingMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            SettingMenu menu = Ui<SettingMenu>(null, "SettingMenu");
            menu.buttonBack = Btn(menu, "ButtonBack");
            menu.buttonLoginGooglePlay = Btn(menu, "ButtonLogin");
            // Music and sound use Switch components, not toggles.
            menu.musicSwitch = Ui<Switch>(menu, "MusicSwitch");
            menu.soundSwitch = Ui<Switch>(menu, "SoundSwitch");
            return menu;
        }
    }

    public static ExitMenu ExitMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            ExitMenu menu = Ui<ExitMenu>(null, "ExitMenu");
            menu.buttonRate = Btn(menu, "ButtonRate");
            menu.buttonQuit = Btn(menu, "ButtonQuit");
            return menu;
        }
    }

    public static DialogMenu DialogMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            DialogMenu menu = Ui<DialogMenu>(null, "DialogMenu");
            menu.txtTitle = Ui<TextMeshProUGUI>(menu, "Title");
            menu.txtMessage = Ui<TextMeshProUGUI>(menu, "Message");
            menu.btnOK = Btn(menu, "ButtonOK");
            menu.btnClose = Btn(menu, "ButtonClose");
            return menu;
        }
    }

    public static NotificationMenu NotificationMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            NotificationMenu menu = Ui<NotificationMenu>(null, "NotificationMenu");
            menu.txtMessage = Ui<TextMeshProUGUI>(menu, "Message");
            return menu;
        }
    }

    /// <summary>The warning banner of the GamePlay scene (Add it to the lists).</summary>
    public static WarningMenu WarningMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            // This is built directly rather than through Ui, so it has a CanvasGroup instead of a
            // RectTransform.
            WarningMenu menu = new GameObject("WarningMenu", typeof(CanvasGroup)).AddComponent<WarningMenu>();
            menu.txtMessageNormal = Ui<TextMeshProUGUI>(menu, "MessageNormal");
            menu.txtMessageDangerous = Ui<TextMeshProUGUI>(menu, "MessageDangerous");
            menu.imageLine = Ui<Image>(menu, "Line");
            menu.imageArrow = new[] { Ui<Image>(menu, "ArrowLeft"), Ui<Image>(menu, "ArrowRight") };
            // There are four named sprites, a red and a green pair for the line and the arrows.
            menu.lineRed = Sprite("line_red");
            menu.arrowRed = Sprite("arrow_red");
            menu.lineGreen = Sprite("line_green");
            menu.arrowGreen = Sprite("arrow_green");
            return menu;
        }
    }

    /// <summary>Days 1-5: 100 to 500 gold, day 6: 5 rubies, day 7: 1000 gold and 10 rubies.</summary>
    public static DailyBonusMenu DailyBonusMenuPrefab()
    {
        using (Engine.PrefabScope())
        {
            DailyBonusMenu menu = new GameObject("DailyBonusMenu", typeof(Canvas)).AddComponent<DailyBonusMenu>();
            menu.rewardedTitle = Ui<TextMeshProUGUI>(menu, "RewardedTitle");
            menu.rewardedImage = Ui<Image>(menu, "RewardedImage");
            menu.rewardedText = Ui<TextMeshProUGUI>(menu, "RewardedText");
            // OpCoin takes gold first, then rubies, as day 6's OpCoin(0, 5) gives 5 rubies.
            OpCoin[] rewards = { new OpCoin(100, 0), new OpCoin(200, 0), new OpCoin(300, 0), new OpCoin(400, 0), new OpCoin(500, 0), new OpCoin(0, 5), new OpCoin(1000, 10) };
            menu.items = new DailyBonusItem[rewards.Length];
            for (int i = 0; i < rewards.Length; i++)
            {
                DailyBonusItem item = Ui<DailyBonusItem>(menu, "Day" + (i + 1));
                item.icon = Ui<Image>(item, "Icon");
                // Any ruby reward picks the ruby icon. Day 7 pays 1000 gold and 10 rubies and so
                // shows the ruby icon.
                item.icon.sprite = Sprite(rewards[i].ruby > 0 ? "ruby" : "gold");
                item.checkedIcon = Ui<Image>(item, "Checked");
                item.day = Ui<TextMeshProUGUI>(item, "Day");
                item.reward = Ui<TextMeshProUGUI>(item, "Reward");
                item.opCoin = rewards[i];
                menu.items[i] = item;
            }
            // The claim button's listener hides the menu directly.
            Btn(menu, "ButtonClaim", menu.Hide);
            return menu;
        }
    }

    public static UpgradeDialog UpgradeDialogPrefab()
    {
        using (Engine.PrefabScope())
        {
            UpgradeDialog dialog = Ui<UpgradeDialog>(null, "UpgradeDialog");
            dialog.dialogTitle = Ui<TextMeshProUGUI>(dialog, "Title");
            dialog.weaponTitle = Ui<TextMeshProUGUI>(dialog, "WeaponTitle");
            dialog.weaponIcon = Ui<Image>(dialog, "WeaponIcon");
            dialog.weaponLevel = Ui<Image>(dialog, "WeaponLevel");
            dialog.PowerTitle1 = Ui<TextMeshProUGUI>(dialog, "PowerTitle1");
            dialog.PowerTitle2 = Ui<TextMeshProUGUI>(dialog, "PowerTitle2");
            dialog.PowerTitle3 = Ui<TextMeshProUGUI>(dialog, "PowerTitle3");
            dialog.OldPowerLevel1 = Ui<Image>(dialog, "OldPowerLevel1");
            dialog.NewPowerLevel1 = Ui<Image>(dialog, "NewPowerLevel1");
            dialog.DeltaPowerLevel1 = Ui<TextMeshProUGUI>(dialog, "DeltaPowerLevel1");
            dialog.OldPowerLevel2 = Ui<Image>(dialog, "OldPowerLevel2");
            dialog.NewPowerLevel2 = Ui<Image>(dialog, "NewPowerLevel2");
            dialog.DeltaPowerLevel2 = Ui<TextMeshProUGUI>(dialog, "DeltaPowerLevel2");
            dialog.OldPowerLevel3 = Ui<Image>(dialog, "OldPowerLevel3");
            dialog.NewPowerLevel3 = Ui<Image>(dialog, "NewPowerLevel3");
            dialog.DeltaPowerLevel3 = Ui<TextMeshProUGUI>(dialog, "DeltaPowerLevel3");
            dialog.Gold = Ui<Image>(dialog, "Gold");
            // The gold and ruby images each get a Text child that no field stores.
            Ui<TextMeshProUGUI>(dialog.Gold, "Text");
            dialog.Ruby = Ui<Image>(dialog, "Ruby");
            Ui<TextMeshProUGUI>(dialog.Ruby, "Text");
            // The OK button is labelled, and the close button is not.
            dialog.btnOK = Label(Btn(dialog, "ButtonOK"));
            dialog.btnClose = Btn(dialog, "ButtonClose");
            return dialog;
        }
    }

    // ---- small screens that no scene of src holds ----


    public static DialogController BuildDialogController()
    {
        DialogController controller = new GameObject("DialogController").AddComponent<DialogController>();
        GameObject dialog = new GameObject("Dialog", typeof(RectTransform));
        dialog.transform.SetParent(controller.transform);
        // The Dialog object is deactivated before its components are added, so their Awake and
        // OnEnable wait until something activates it.
        dialog.SetActive(false);
        controller.dialog = dialog.AddComponent<DialogScript>();
        controller.dialog.button = dialog.AddComponent<Button>();
        controller.dialog.txtDialog = Ui<TextMeshProUGUI>(dialog.transform, "Text");
        return controller;
    }

    public static TestLoading BuildLoadingSpinner()
    {
        GameObject go = new GameObject("Loading", typeof(RectTransform));
        // The object stays inactive while the spinners are built, so the TestLoading Awake that
        // runs on activation already sees loadingSprites.
        go.SetActive(false);
        TestLoading loading = go.AddComponent<TestLoading>();
        loading.loadingSprites = new[] { Ui<RotateGameObject>(go.transform, "Spinner1"), Ui<RotateGameObject>(go.transform, "Spinner2") };
        go.SetActive(true);
        return loading;
    }

    // ---- parts ----

    static ListShopWeaponController WeaponList(Component menu)
    {
        ListShopWeaponController panel = Ui<ListShopWeaponController>(menu, "WeaponList");
        // Each list panel has a List child and its own root row prefab.
        Set(panel, "_list", Ui<List>(panel, "List"));
        Set(panel, "_listItem", Row("WeaponRow"));
        return panel;
    }

    static ListShopItemController ItemList(Component menu)
    {
        ListShopItemController panel = Ui<ListShopItemController>(menu, "ItemList");
        Set(panel, "_list", Ui<List>(panel, "List"));
        Set(panel, "_listItem", Row("ItemRow"));
        return panel;
    }

    /// <summary>A list row (its own prefab): image, background and star bar.</summary>
    static ListWeaponItem Row(string name)
    {
        // Weapon, item and picker rows all use this layout and differ only in their object names.
        ListWeaponItem row = Ui<ListWeaponItem>(null, name);
        Set(row, "_image", Ui<Image>(row, "Image"));
        Set(row, "_background", Ui<Image>(row, "Background"));
        Set(row, "_weaponLevel", Ui<Image>(row, "Stars"));
        Set(row, "normalBackground", Sprite("row_normal"));
        Set(row, "selectedBackground", Sprite("row_selected"));
        return row;
    }

    static WeaponShopDetail WeaponDetail(Component menu)
    {
        WeaponShopDetail detail = Ui<WeaponShopDetail>(menu, "WeaponDetail");
        // Only the weapon detail has an equip button.
        Set(detail, "btnEquip", Btn(detail, "ButtonEquip"));
        Detail(detail, "weaponDetailAnimator");
        return detail;
    }

    static ItemShopDetail ItemDetail(Component menu)
    {
        ItemShopDetail detail = Ui<ItemShopDetail>(menu, "ItemDetail");
        Detail(detail, "itemDetailAnimator");
        return detail;
    }

    /// <summary>The parts both detail panels share: title, icon, level bar, upgrade button, three stat bars and the animator.</summary>
    static void Detail(Component detail, string animator)
    {
        Set(detail, "weaponTitle", Ui<TextMeshProUGUI>(detail, "Title"));
        Set(detail, "iconImage", Ui<Image>(detail, "Icon"));
        Set(detail, "weaponLevel", Ui<Image>(detail, "Level"));
        Set(detail, "btnUpgrade", Label(Btn(detail, "ButtonUpgrade")));
        Set(detail, "damageLevel", Ui<Image>(detail, "Damage"));
        Set(detail, "fireRateLevel", Ui<Image>(detail, "FireRate"));
        Set(detail, "ammoLevel", Ui<Image>(detail, "Ammo"));
        // The Animator is added to the detail's own object and stored in the field named by
        // animator, for example weaponDetailAnimator.
        Set(detail, animator, detail.gameObject.AddComponent<Animator>());
    }

    static TopBarMenu TopBar(Component menu)
    {
        TopBarMenu bar = Ui<TopBarMenu>(menu, "TopBar");
        bar.barTitle = Ui<TextMeshProUGUI>(bar, "Title");
        bar.buttonLeft = Btn(bar, "ButtonLeft");
        // The gold and ruby buttons get text labels, and the left button does not.
        bar.buttonGold = Label(Btn(bar, "ButtonGold"));
        bar.buttonRuby = Label(Btn(bar, "ButtonRuby"));
        return bar;
    }

    static FirstTimePurchasePanel FirstTimePurchase(Component menu)
    {
        FirstTimePurchasePanel panel = Ui<FirstTimePurchasePanel>(menu, "FirstTimePurchase");
        panel.btnPurchase = Btn(panel, "ButtonPurchase");
        // The source is the owning menu's object name, such as "MainMenu" or "EquipMenu".
        panel.source = menu.name;
        return panel;
    }

    static IAPButton Product(Component menu, string productId)
    {
        // The IAPButton sits on the same object as the Button and its Image.
        IAPButton product = Btn(menu, productId).gameObject.AddComponent<IAPButton>();
        product.productId = productId;
        return product;
    }

    /// <summary>A button with its image, wired as the inspector would.</summary>
    static Button Btn(Component parent, string name, UnityAction onClick = null)
    {
        // The button is put on an Image object, and a listener is added only when onClick is
        // given.
        Button button = Ui<Image>(parent, name).gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static Button Label(Button button)
    {
        // Label adds a text child named "Text" and returns the same button, so it can wrap a Btn
        // call.
        Ui<TextMeshProUGUI>(button, "Text");
        return button;
    }

    internal static T Ui<T>(Component parent, string name) where T : Component
    {
        // The object is created with a RectTransform and T together, so GetComponent returns that
        // same T. SetParent with false keeps the local position and scale unchanged.
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(T));
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go.GetComponent<T>();
    }

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        // The field must be a non-public instance field declared on the target's own runtime type.
        // Any other name makes GetField return null, and SetValue then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static Sprite Sprite(string name)
    {
        // Only the sprite's name is set.
        return new Sprite { name = name };
    }

    static AudioClipExtend Clip(string name)
    {
        // The clip lasts one second and is wrapped in an AudioClipExtend.
        return new AudioClipExtend { clip = new AudioClip { name = name, length = 1f } };
    }
}
