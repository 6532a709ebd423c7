/*
 * Runs a Unity menu that serves both as the weapon and item shop and as the loadout screen shown
 * before a level. The static Show methods open the singleton menu, then set the title, the start
 * button and the level badge. Start connects the list, detail and floating panels to this class's
 * handlers and restores the saved loadout from PlayerPrefsManager. Equip slots are tracked in
 * three parallel places: the buttonAdds images, the buttonWeapons array and selectedWeaponList,
 * which is saved after each change. Unlocks and upgrades pass through a confirmation dialog and
 * then EquipmentsStore, whose callback puts the refreshed info back into the lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using TMPro;
using Firebase.Analytics;

public class EquipMenu : Menu<EquipMenu>
{
    public TopBarMenu topBarMenu;
    public FloatingEquipPanel floatingEquipPanel;
    public GameObject bottomBarMenu;
    public Button buttonStartGame;

    /// <summary>
    /// One button per equip slot. Its Image sprite doubles as the slot state: defaultButtonSprite
    /// means the slot is empty, and any other sprite means a weapon is shown there.
    /// </summary>
    public Button[] buttonAdds;
    /// <summary>
    /// Holds the weapon info in each slot, with the same indexes as buttonAdds; null marks an empty
    /// slot. Start sizes it to buttonAdds.Length.
    /// </summary>
    BaseWeaponInfor[] buttonWeapons;
    /// <summary>
    /// Weapon types currently equipped, in the order they were added. Each change is saved through
    /// PlayerPrefsManager.SetEquipedWeapon so the loadout survives restarts.
    /// </summary>
    List<WEAPON_TYPE> selectedWeaponList = new List<WEAPON_TYPE>(); 
    /// <summary>
    /// Types of every unlocked weapon. It is filled in Start and extended when a weapon is
    /// unlocked. Subtracting selectedWeaponList from it gives the choices offered in the floating
    /// panel.
    /// </summary>
    List<WEAPON_TYPE> weaponOriginalList = new List<WEAPON_TYPE>(); 

    public ListShopWeaponController weaponListPanel;
    public WeaponShopDetail weaponDetailPanel;

    public ListShopItemController itemListPanel;
    public ItemShopDetail itemDetailPanel;

    public Sprite defaultButtonSprite;
    public Sprite clearEquipSprite;

    public List<BaseWeaponInfor> weaponInforList;
    public List<BaseItemInfor> itemInforList;

    /// <summary>
    /// Both stay -1 unless ShowEquip(stage, level) sets them. OnStartGame loads gameplay only when
    /// both are zero or more, and the level badge appears only when level is above zero.
    /// </summary>
    int stage = -1;
    int level = -1;

    private EquipmentsStore equipmentsStore;
    private PlayerEquipmentsManager playerEquipmentsManager;
    /// <summary>
    /// Index of the slot that the next floating-panel choice goes into. A value of -1 makes
    /// OnEquipWeaponSelectedHandler do nothing until Start or a slot click sets it.
    /// </summary>
    private int slotSelected = -1;
    private int targetSceneIndex = 1;

    public GameObject levelNoti;

    [HideInInspector]
    public bool isShop;

    [SerializeField]
    private FirstTimePurchasePanel firstTimePurchasePanel;

    /// <summary>
    /// Opens the shared menu instance in shop mode and logs the open event. The menu's contents
    /// come from Start, so this only changes chrome such as the title and the start button.
    /// </summary>
    public static void ShowShop()
    {
        Open();
        Instance.ShowShopMenu();
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_SHOP);
    }

    public static void ShowEquip()
    {
        Open();
        Instance.ShowEquipMenu();
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_EQUIP_FROM_MENU);
    }

    /// <summary>
    /// Stores stage and level before ShowEquipMenu runs, so the badge shows that level and
    /// OnStartGame can load that stage. The parameterless overload leaves whatever values the
    /// instance already holds.
    /// </summary>
    public static void ShowEquip(int stage, int level)
    {
        Open();
        Instance.stage = stage;
        Instance.level = level;
        Instance.ShowEquipMenu();
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_EQUIP_FROM_STAGE);
    }

    /// <summary>
    /// The shop hides the start button and the level badge. OnStartGame therefore can't be reached
    /// from the button while isShop is true.
    /// </summary>
    private void ShowShopMenu()
    {
        if (topBarMenu != null)
        {
            topBarMenu.SetTitle("SHOP");
        }

        if (bottomBarMenu != null)
        {
            bottomBarMenu.SetActive(true);
        }

        if (weaponDetailPanel != null)
        {
            weaponDetailPanel.ShowButtonEquip(true);
        }

        if (Instance.buttonStartGame != null)
        {
            Instance.buttonStartGame.gameObject.SetActive(false);
        }

        if (levelNoti != null)
            levelNoti.SetActive(false);

        isShop = true;
    }

    /// <summary>
    /// Equip mode shows the start button. For example, after ShowEquip(2, 5) the badge reads "LEVEL
    /// 5"; with level still -1 the badge stays hidden.
    /// </summary>
    private void ShowEquipMenu()
    {
        if (topBarMenu != null)
        {
            topBarMenu.SetTitle("EQUIP");
        }

        if (bottomBarMenu != null)
        {
            bottomBarMenu.SetActive(true);
        }

        if (weaponDetailPanel != null)
        {
            weaponDetailPanel.ShowButtonEquip(true);
        }

        if (Instance.buttonStartGame != null)
        {
            Instance.buttonStartGame.gameObject.SetActive(true);
        }

        levelNoti.SetActive(false);
        if(levelNoti != null && level > 0)
        {
            levelNoti.SetActive(true);
            levelNoti.GetComponentInChildren<TextMeshProUGUI>().text = string.Format("LEVEL {0}", level);
        }

        isShop = false;
    }

    public static void Hide()
    {
        Close();
    }

    /// <summary>
    /// The first-time purchase panel is checked each time the menu becomes visible, not only once
    /// in Start.
    /// </summary>
    public override void OnMenuBecameVisible()
    {
        base.OnMenuBecameVisible();
        firstTimePurchasePanel.Check();
    }

    /// <summary>
    /// Setup order matters here. The info lists must come from PlayerEquipmentsManager before they
    /// are passed to the panels, and buttonWeapons must be sized before any slot handler runs. The
    /// code reads weaponInforList[0] and itemInforList[0] and uses topBarMenu without null checks,
    /// so both lists need at least one entry and the top bar must be assigned.
    /// </summary>
    void Start()
    {
        equipmentsStore = GameObject.FindObjectOfType<EquipmentsStore>();
        playerEquipmentsManager = GameObject.FindObjectOfType<PlayerEquipmentsManager>();

        if (playerEquipmentsManager != null)
        {
            weaponInforList = playerEquipmentsManager.GetWeaponInforList();
            itemInforList = playerEquipmentsManager.GetItemInforList();
        }
            
        if (buttonStartGame != null)
        {
            buttonStartGame.onClick.AddListener(OnStartGame);
        }

		if (floatingEquipPanel != null && floatingEquipPanel.listEquipWeaponController != null)
        {
			// The floating panel reports a chosen weapon through the two-argument handler. That
			// overload always advances to the next slot and shows the panel again.
			floatingEquipPanel.listEquipWeaponController.onWeaponSelected = this.OnEquipWeaponSelectedHandler;
			floatingEquipPanel.listEquipWeaponController.onClearEquip = this.OnClearEquip;
            floatingEquipPanel.listEquipWeaponController.ClearEquipSprite = clearEquipSprite;
        }

		if (weaponListPanel != null)
		{
			weaponListPanel.selectedIndex = 0;
			weaponListPanel.onWeaponSelected = this.OnShopWeaponSelectedHandler;
			weaponListPanel.WeaponList = weaponInforList;
			weaponListPanel.Show(0);
		}

		if (weaponDetailPanel != null)
		{
			weaponDetailPanel.onEquipButtonHandler = this.OnEquipWeaponHandler;
            weaponDetailPanel.onUpgradeButtonHandler = this.OnUpgradeWeaponButtonHander;
		}

		if (itemListPanel != null)
		{
			itemListPanel.selectedIndex = 0;
			itemListPanel.onItemSelected = this.OnShopItemSelectedHandler;
			itemListPanel.ItemList = itemInforList;
			itemListPanel.Show(0);
		}

		if (itemDetailPanel != null)
		{
			itemDetailPanel.onUpgradeButtonHandler = this.OnUpgradeItemButtonHandler;
		}

		if (buttonAdds != null)
		{
            // The loop starts at 1, so buttonAdds[0] gets no click listener here. pos is copied
            // per iteration so each lambda captures its own slot index, not the shared loop
            // variable.
            for (int i = 1;i < buttonAdds.Length; i++)
			{
				int pos = i;
				buttonAdds[pos].onClick.AddListener(() => {
					OnEquipWeaponButtonClick(pos);
				});
			}
		}

        topBarMenu.BtnLeftAction = OnBackPressed;
        topBarMenu.BtnRubyAction = OnRubyButtonClick;
        topBarMenu.BtnGoldAction = OnGoldButtonClick;

        // Only unlocked weapons go into the pool that can be equipped. Locked ones join later
        // through the unlock callback in UpgradeWeapon.
        for (int i = 0; i < weaponInforList.Count; i++)
        {
            if(weaponInforList[i].isUnlock)
            {
                weaponOriginalList.Add(weaponInforList[i].type);
            }
        }

        buttonWeapons = new BaseWeaponInfor[buttonAdds.Length];

        // Selects the first weapon and first item, so both detail panels show something from the
        // start.
        OnShopWeaponSelectedHandler(0, weaponInforList[0]);

        OnShopItemSelectedHandler(0, itemInforList[0]);

        // Restores the saved loadout. With nothing saved, weaponInforList[0] is equipped into slot
        // 0. Otherwise saved type i goes into slot i, and types missing from weaponInforList leave
        // their slot untouched.
        selectedWeaponList = PlayerPrefsManager.GetEquipedWeapon();
        if(selectedWeaponList == null || selectedWeaponList.Count <= 0)
        {
            slotSelected = 0;
            selectedWeaponList = new List<WEAPON_TYPE>();
            OnEquipWeaponSelectedHandler(0, weaponInforList[0], false);
        }
        else
        {
            for (int i = 0; i < selectedWeaponList.Count; i++)
            {
                for (int j = 0; j < weaponInforList.Count; j++)
                {
                    if (selectedWeaponList[i] == weaponInforList[j].type)
                    {
                        slotSelected = i;
                        // showFloatingPanel is false, so restoring doesn't advance slots or open
                        // the panel. The type is already in selectedWeaponList, so the Contains
                        // check skips the add. The list is removed from only when slot i already
                        // shows a non-default sprite.
                        OnEquipWeaponSelectedHandler(i, weaponInforList[j], false);
                        break;
                    }
                }
            } 
        }

    }

    /// <summary>
    /// Builds game objects for the equipped weapons and for every unlocked item, not a chosen
    /// subset of items. Each object is deactivated and stored in PlayerEquipmentContainer for
    /// gameplay to pick up. The scene changes only when this menu was opened with a stage and
    /// level.
    /// </summary>
    public void OnStartGame()
    {
        GameObject[] activeWeapons = playerEquipmentsManager.BuildWeapons(selectedWeaponList);

        for (int i = 0; i < activeWeapons.Length; i++)
        {
            activeWeapons[i].gameObject.SetActive(false);
        }
        SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns = activeWeapons;

        List<ITEM_TYPE> selectedItemList = new List<ITEM_TYPE>();
        for (int i = 0; i < itemInforList.Count; i++)
        {
            if (itemInforList[i].isUnlock)
                selectedItemList.Add(itemInforList[i].type);
        }

        GameObject[] activeItems = playerEquipmentsManager.BuildItems(selectedItemList);
        for (int i = 0; i < activeItems.Length; i++)
        {
            activeItems[i].gameObject.SetActive(false);
        }
        SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeItems = activeItems;

        if(stage >= 0 && level >= 0)
        {
            StartCoroutine(StartLoadingGame(0.1f));
        }
    }

    /// <summary>
    /// Saves the selected stage and level, then passes them as string extras on a "GamePlay"
    /// intent. After waiting the given delay (0.1 s from OnStartGame), it hands the intent to
    /// SceneLoader.
    /// </summary>
    private IEnumerator StartLoadingGame(float delay)
    {
        PlayerPrefsManager.SetSelectedStage(stage);
        PlayerPrefsManager.SetSelectedLevel(level);
        var intent = new Intent("GamePlay");
        intent.PutExtra("stage", stage.ToString());
        intent.PutExtra("level", level.ToString());
        yield return new WaitForSeconds(delay);
        SceneLoader.Load(intent, true);
    }

	void OnShopItemSelectedHandler(int position, BaseItemInfor itemInfo)
	{
		if (itemListPanel != null)
        {
			itemListPanel.selectedIndex = position;
		}
		if (itemDetailPanel != null)
        {
			itemDetailPanel.Show(position, itemInfo);
		}
	}

    /// <summary>
    /// Builds the unlock or upgrade confirmation for an item. The dialog's three bars compare
    /// current stats with the next level's stats. Locked items, or items whose upgrader is missing,
    /// get an old value of 0 and a new value equal to the current stat, so each bar shows the
    /// present value with no delta text.
    /// </summary>
    private void OnUpgradeItemButtonHandler(int position, BaseItemInfor itemInfor)
    {
        if (itemInfor == null)
        {
            return;
        }

        string dialogTitle = "UPGRADE";
        OpCoin cost = itemInfor.cost;
        BaseItemInfor upgradedItemInfor = null;
        // Progress through the levels, normalised to 0..1. For example, level 2 with maxLevel 5
        // gives 2 / 4 = 0.5.
        float weaponLevel = (float)itemInfor.level / (itemInfor.maxLevel - 1.0f);
        if (!itemInfor.isUnlock)
        {
            dialogTitle = "UNLOCK";
            cost = itemInfor.costToUnlock;    
        }
        else
        {
            // The next level's stats come from the upgrader at currentLevel + 1, not from
            // itemInfor.
            BaseItemUpgrader<BaseItemInfor> itemUpgrader = playerEquipmentsManager.GetItemUpgrader(itemInfor.type);
            if (itemUpgrader != null)
            {
                upgradedItemInfor = itemUpgrader.GetInfor(itemUpgrader.currentLevel + 1);
            }

            // An unlocked item at level 0 would show an empty bar, so it is raised to 0.1. Locked
            // items keep the computed value.
            if (itemInfor.level == 0)
            {
                weaponLevel = 0.1f;
            }
        }

        UpgradeDialogBuilder upgradeDialogBuilder = new UpgradeDialogBuilder()
            .SetDialogTitle(dialogTitle)
            .SetWeaponTitle(itemInfor.title)
            .SetWeaponIcon(itemInfor.displaySprites.equipSprite)
            .SetWeaponLevel(weaponLevel)
            .SetPowerTitle1("Damage")
            .SetOldPowerLevel1(upgradedItemInfor == null ? 0.0f : itemInfor.damage / GameConfig.Instance.maxWeaponDamage)
            .SetNewPowerLevel1(upgradedItemInfor == null ? itemInfor.damage / GameConfig.Instance.maxWeaponDamage : upgradedItemInfor.damage / GameConfig.Instance.maxWeaponDamage)
            .SetPowerTitle2("Cool Down")
            .SetOldPowerLevel2(upgradedItemInfor == null ? 0.0f : itemInfor.delay == 0.0f ? 0.0f : GameConfig.Instance.minItemCoolDownDelay / itemInfor.delay)
            .SetNewPowerLevel2(upgradedItemInfor == null ? itemInfor.delay == 0.0f ? 0.0f : GameConfig.Instance.minItemCoolDownDelay / itemInfor.delay : upgradedItemInfor.delay == 0.0f ? 0.0f : GameConfig.Instance.minItemCoolDownDelay / upgradedItemInfor.delay)
            .SetPowerTitle3("Duration")
            .SetOldPowerLevel3(upgradedItemInfor == null ? 0.0f : itemInfor.duration / GameConfig.Instance.maxItemDuration)
            .SetNewPowerLevel3(upgradedItemInfor == null ? itemInfor.duration / GameConfig.Instance.maxItemDuration : upgradedItemInfor.duration / GameConfig.Instance.maxItemDuration)
            .SetCostInGold(cost.gold <= 0 ? string.Empty : cost.gold.ToString("N0"))
            .SetCostInRuby(cost.ruby <= 0 ? string.Empty : cost.ruby.ToString("N0"))
            .SetOnPositiveButtonClick(() => UpgradeItem(position, itemInfor));

        // Deltas are percentage points between the new and old bars, shown only when they differ.
        // For example, damage bars of 0.25 and 0.30 give "+5.00%". The cooldown line is prefixed
        // with "-": delay 4 to 2 with minimum 1 moves 0.25 to 0.5 and reads "-25.00%".
        if(itemInfor.isUnlock && upgradedItemInfor != null)
        {
            if(upgradeDialogBuilder.NewPowerLevel1 - upgradeDialogBuilder.OldPowerLevel1 != 0)
            {
                upgradeDialogBuilder.SetDeltaPowerLevel1("+" + ((upgradeDialogBuilder.NewPowerLevel1 * 100f) - (upgradeDialogBuilder.OldPowerLevel1 * 100f)).ToString("N2") + "%");
            }

            if (upgradeDialogBuilder.NewPowerLevel2 - upgradeDialogBuilder.OldPowerLevel2 != 0)
            {
                upgradeDialogBuilder.SetDeltaPowerLevel2("-" + ((upgradeDialogBuilder.NewPowerLevel2 * 100f) - (upgradeDialogBuilder.OldPowerLevel2 * 100f)).ToString("N2") + "%");
            }

            if (upgradeDialogBuilder.NewPowerLevel3 - upgradeDialogBuilder.OldPowerLevel3 != 0)
            {
                upgradeDialogBuilder.SetDeltaPowerLevel3("+" + ((upgradeDialogBuilder.NewPowerLevel3 * 100f) - (upgradeDialogBuilder.OldPowerLevel3 * 100f)).ToString("N2") + "%");
            }
        }

        upgradeDialogBuilder.Show();
    }

    /// <summary>
    /// Runs when the dialog's positive button is clicked. Locked items are unlocked and the rest
    /// are upgraded, both through EquipmentsStore with an asynchronous callback. A response status
    /// of 0 counts as success, and any other status offers a trip to the bank.
    /// </summary>
    private void UpgradeItem(int position, BaseItemInfor itemInfor)
    {
        if(itemInfor == null)
        {
            return;
        }

        if (!itemInfor.isUnlock)
        {
            equipmentsStore.UnlockItem(itemInfor, delegate(Response response, BaseItemInfor unlockedItem) {
                if (response.status == 0)
                {
                    UpgradeDialog.Hide();
                    if (unlockedItem != null)
                    {
                        // The returned info replaces the entry at position, and the list is handed
                        // to the panel again so it redraws from the new data. position must still
                        // match this item's index in itemInforList.
                        itemInforList[position] = unlockedItem;
                        itemListPanel.ItemList = itemInforList;
                        itemListPanel.Show(position);
                        if (itemDetailPanel != null)
                        {
                            itemDetailPanel.Show(position, unlockedItem);
                        }

                        itemDetailPanel.UpgradeTime();

                        // Analytics values are read from the info captured before the unlock, so
                        // level and price reflect the state that was paid for.
                        Parameter[] UnlockWeaponParameters = {
                            new Parameter("title", itemInfor.title),
                            new Parameter("level", itemInfor.level),
                            new Parameter("action", "unlock"),
                            new Parameter("price", string.Format("{0} golds and {1} ruby", itemInfor.costToUnlock.gold, itemInfor.costToUnlock.ruby))
                        };
                        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UNLOCK_ITEM, unlockedItem.title), UnlockWeaponParameters);

                        SingletonBehaviour<SoundManager>.Instance.PlaySoundBuySuccess();
                    }
                }
                else
                {
                    new DialogBuilder()
                        .SetTitle("NOTICE")
                        .SetMessage("You don't have enough gems!\nGo and buy some gems now?")
                        .SetOnPositiveButtonClick(OnClickedPopupOK)
                        .SetOnNegativeButtonClick(OnClickedPopupClose)
                        .Show();
                }
            });
        }
        else
        {
            equipmentsStore.UpgradeItem(itemInfor, delegate(Response response, BaseItemInfor upgradedItem) {
                if (response.status == 0)
                {
                    UpgradeDialog.Hide();
                    if (upgradedItem != null)
                    {
                        itemInforList[position] = upgradedItem;
                        itemListPanel.ItemList = itemInforList;
                        itemListPanel.Show(position);
                        if (itemDetailPanel != null)
                        {
                            itemDetailPanel.Show(position, upgradedItem);
                        }

                        itemDetailPanel.UpgradeTime();

                        // For upgrades the logged level is the old level plus one, and the price
                        // is the old upgrade cost.
                        Parameter[] UpgradeWeaponParameters = {
                            new Parameter("title", itemInfor.title),
                            new Parameter("level", itemInfor.level + 1),
                            new Parameter("action", "upgrade"),
                            new Parameter("price", string.Format("{0} golds and {1} ruby", itemInfor.cost.gold, itemInfor.cost.ruby))
                        };
                        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UPGRADE_ITEM, upgradedItem.title), UpgradeWeaponParameters);

                        SingletonBehaviour<SoundManager>.Instance.PlaySoundUpgradeSuccess();
                    }
                }
                else
                {
                    new DialogBuilder()
                        .SetTitle("NOTICE")
                        .SetMessage("You don't have enough gems!\nGo and buy some gems now?")
                        .SetOnPositiveButtonClick(OnClickedPopupOK)
                        .SetOnNegativeButtonClick(OnClickedPopupClose)
                        .Show();
                }
            });
        }
    }

	void OnShopWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfo)
	{
		if (weaponListPanel != null)
        {
			weaponListPanel.selectedIndex = position;
		}
		if (weaponDetailPanel != null)
        {
			weaponDetailPanel.Show(position, weaponInfo);
		}
	}

    /// <summary>
    /// Same flow as OnUpgradeItemButtonHandler, with weapon stats and no bar titles set. Bar 1 is
    /// damage over maxWeaponDamage. Bar 2 is minWeaponFireRate / fireRate, with zero mapped to 0.
    /// Bar 3 is ammoInClip over maxWeaponBackpackAmmo, cast to float so the division isn't integer
    /// division.
    /// </summary>
    private void OnUpgradeWeaponButtonHander(int position, BaseWeaponInfor weaponInfor)
    {
        if (weaponInfor == null)
        {
            return;
        }

        string dialogTitle = "UPGRADE";
        OpCoin cost = weaponInfor.cost;
        BaseWeaponInfor upgradedWeaponInfor = null;
        float weaponLevel = (float)weaponInfor.level / (weaponInfor.maxLevel - 1.0f);
        if (!weaponInfor.isUnlock)
        {
            dialogTitle = "UNLOCK";
            cost = weaponInfor.costToUnlock;
        }
        else
        {
            BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader = playerEquipmentsManager.GetWeaponUpgrader(weaponInfor.type);
            if (weaponUpgrader != null)
            {
                upgradedWeaponInfor = weaponUpgrader.GetInfor(weaponUpgrader.currentLevel + 1);
            }

            if (weaponInfor.level == 0)
            {
                weaponLevel = 0.1f;
            }
        }

        UpgradeDialogBuilder upgradeDialogBuilder = new UpgradeDialogBuilder()
            .SetDialogTitle(dialogTitle)
            .SetWeaponTitle(weaponInfor.title)
            .SetWeaponIcon(weaponInfor.displaySprites.equipSprite)
            .SetWeaponLevel(weaponLevel)
            .SetOldPowerLevel1(upgradedWeaponInfor == null ? 0.0f : weaponInfor.damage / GameConfig.Instance.maxWeaponDamage)
            .SetNewPowerLevel1(upgradedWeaponInfor == null ? weaponInfor.damage / GameConfig.Instance.maxWeaponDamage : upgradedWeaponInfor.damage / GameConfig.Instance.maxWeaponDamage)
            .SetOldPowerLevel2(upgradedWeaponInfor == null ? 0.0f : weaponInfor.fireRate == 0.0f ? 0.0f : GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate)
            .SetNewPowerLevel2(upgradedWeaponInfor == null ? weaponInfor.fireRate == 0.0f ? 0.0f : GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate : upgradedWeaponInfor.fireRate == 0.0f ? 0.0f : GameConfig.Instance.minWeaponFireRate / upgradedWeaponInfor.fireRate)
            .SetOldPowerLevel3(upgradedWeaponInfor == null ? 0.0f : (float)weaponInfor.ammoInClip / GameConfig.Instance.maxWeaponBackpackAmmo)
            .SetNewPowerLevel3(upgradedWeaponInfor == null ? (float)weaponInfor.ammoInClip / GameConfig.Instance.maxWeaponBackpackAmmo : (float)upgradedWeaponInfor.ammoInClip / GameConfig.Instance.maxWeaponBackpackAmmo)
            .SetCostInGold(cost.gold <= 0 ? string.Empty : cost.gold.ToString("N0"))
            .SetCostInRuby(cost.ruby <= 0 ? string.Empty : cost.ruby.ToString("N0"))
            .SetOnPositiveButtonClick(() => UpgradeWeapon(position, weaponInfor));

        // Deltas follow the same rule as for items. Bar 2 is prefixed with "-" because a larger
        // value means a smaller fireRate.
        if (weaponInfor.isUnlock && upgradedWeaponInfor != null)
        {
            if (upgradeDialogBuilder.NewPowerLevel1 - upgradeDialogBuilder.OldPowerLevel1 != 0)
            {
                upgradeDialogBuilder.SetDeltaPowerLevel1("+" + ((upgradeDialogBuilder.NewPowerLevel1 * 100f) - (upgradeDialogBuilder.OldPowerLevel1 * 100f)).ToString("N2") + "%");
            }

            if (upgradeDialogBuilder.NewPowerLevel2 - upgradeDialogBuilder.OldPowerLevel2 != 0)
            {
                upgradeDialogBuilder.SetDeltaPowerLevel2("-" + ((upgradeDialogBuilder.NewPowerLevel2 * 100f) - (upgradeDialogBuilder.OldPowerLevel2 * 100f)).ToString("N2") + "%");
            }

            if (upgradeDialogBuilder.NewPowerLevel3 - upgradeDialogBuilder.OldPowerLevel3 != 0)
            {
                upgradeDialogBuilder.SetDeltaPowerLevel3("+" + ((upgradeDialogBuilder.NewPowerLevel3 * 100f) - (upgradeDialogBuilder.OldPowerLevel3 * 100f)).ToString("N2") + "%");
            }
        }

        upgradeDialogBuilder.Show();
    }

    /// <summary>
    /// Runs from the weapon dialog's positive button. Unlocking also adds the type to
    /// weaponOriginalList, which makes the weapon available in the floating equip panel.
    /// </summary>
    private void UpgradeWeapon(int position, BaseWeaponInfor weaponInfor)
    {
        if(weaponInfor == null)
        {
            return;
        }

        if (!weaponInfor.isUnlock)
        {
            equipmentsStore.UnlockWeapon(weaponInfor, delegate(Response response, BaseWeaponInfor unlockedWeapon) {
                if (response.status == 0)
                {
                    UpgradeDialog.Hide();
                    if (unlockedWeapon != null)
                    {
                        weaponOriginalList.Add(unlockedWeapon.type);
                        weaponInforList[position] = unlockedWeapon;
                        weaponListPanel.WeaponList = weaponInforList;
                        weaponListPanel.Show(position);
                        if (weaponDetailPanel != null)
                        {
                            weaponDetailPanel.Show(position, unlockedWeapon);
                        }

                        weaponDetailPanel.UpgradeTime();

                        Parameter[] UnlockWeaponParameters = {
                            new Parameter("title", weaponInfor.title),
                            new Parameter("level", weaponInfor.level),
                            new Parameter("action", "unlock"),
                            new Parameter("price", string.Format("{0} golds and {1} ruby", weaponInfor.costToUnlock.gold, weaponInfor.costToUnlock.ruby))
                        };
                        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UNLOCK_WEAPON, unlockedWeapon.title), UnlockWeaponParameters);

                        SingletonBehaviour<SoundManager>.Instance.PlaySoundBuySuccess();
                    }
                }
                else
                {
                    new DialogBuilder()
                        .SetTitle("NOTICE")
                        .SetMessage("You don't have enough gems!\nGo and buy some gems now?")
                        .SetOnPositiveButtonClick(OnClickedPopupOK)
                        .SetOnNegativeButtonClick(OnClickedPopupClose)
                        .Show();
                }
            });
        }
        else
        {
            equipmentsStore.UpgradeWeapon(weaponInfor, delegate(Response response, BaseWeaponInfor upgradedWeapon) {
                if (response.status == 0)
                {
                    UpgradeDialog.Hide();
                    if (upgradedWeapon != null)
                    {
                        weaponInforList[position] = upgradedWeapon;
                        weaponListPanel.WeaponList = weaponInforList;
                        weaponListPanel.Show(position);
                        if (weaponDetailPanel != null)
                        {
                            weaponDetailPanel.Show(position, upgradedWeapon);
                        }

                        weaponDetailPanel.UpgradeTime();

                        Parameter[] UpgradeWeaponParameters = {
                            new Parameter("title", weaponInfor.title),
                            new Parameter("level", weaponInfor.level + 1),
                            new Parameter("action", "upgrade"),
                            new Parameter("price", string.Format("{0} golds and {1} ruby", weaponInfor.cost.gold, weaponInfor.cost.ruby))
                        };
                        OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_UPGRADE_WEAPON, upgradedWeapon.title), UpgradeWeaponParameters);
                    }

                    // The upgrade sound plays on any success status, even when no updated info
                    // comes back.
                    SingletonBehaviour<SoundManager>.Instance.PlaySoundUpgradeSuccess();
                }
                else
                {
                    new DialogBuilder()
                        .SetTitle("NOTICE")
                        .SetMessage("You don't have enough gems!\nGo and buy some gems now?")
                        .SetOnPositiveButtonClick(OnClickedPopupOK)
                        .SetOnNegativeButtonClick(OnClickedPopupClose)
                        .Show();
                }
            });
        }
    }

    /// <summary>
    /// Called by the detail panel's equip button. Null, locked and already equipped weapons are
    /// ignored. Otherwise the weapon goes into the first slot whose buttonWeapons entry is null;
    /// the type is added, the sprite is set and the list is saved. If no slot is free, only a log
    /// line results.
    /// </summary>
    void OnEquipWeaponHandler(int position, BaseWeaponInfor weaponInfor)
    {
        if (weaponInfor == null)
        {
            return;
        }

        if (!weaponInfor.isUnlock)
        {
            return;
        }

        if (selectedWeaponList.Contains(weaponInfor.type))
        {
            Debug.Log("Weapon equiped");
            return;
        }

        for (int i = 0; i < buttonWeapons.Length; i++)
        {
            if (buttonWeapons[i] == null)
            {
                selectedWeaponList.Add(weaponInfor.type);
    			buttonWeapons[i] = weaponInfor;
                buttonAdds[i].GetComponent<Image>().sprite = weaponInfor.displaySprites.equipSprite;
                SingletonBehaviour<SoundManager>.Instance.PlaySoundEquipWeapon();
                PlayerPrefsManager.SetEquipedWeapon(selectedWeaponList);
                return;
            }
        }

        Debug.Log("Weapon slots full");
    }

    /// <summary>
    /// Remembers the clicked slot as the target and opens the floating panel at that button. The
    /// panel lists unlocked weapons that aren't equipped; Except also drops duplicate types.
    /// </summary>
    public void OnEquipWeaponButtonClick(int slot)
    {
        slotSelected = slot;
        var exceptWeapons = weaponOriginalList.Except(selectedWeaponList);     
        ShowFloatingPanel(buttonAdds[slot].transform.position, exceptWeapons.ToList());
    }

    /// <summary>
    /// Empties the selected slot only when its sprite shows a weapon, so clearing an empty slot
    /// changes nothing in the lists. The panel then reopens at the same slot, and the freed weapon
    /// appears among the choices again.
    /// </summary>
    private void OnClearEquip()
    {
        if (buttonAdds[slotSelected].GetComponent<Image>().sprite != defaultButtonSprite)
        {
            selectedWeaponList.Remove(buttonWeapons[slotSelected].type);
            buttonWeapons[slotSelected] = null;
            PlayerPrefsManager.SetEquipedWeapon(selectedWeaponList);
        }
        buttonAdds[slotSelected].GetComponent<Image>().sprite = defaultButtonSprite;
        var exceptWeapons = weaponOriginalList.Except(selectedWeaponList);
        ShowFloatingPanel(buttonAdds[slotSelected].transform.position, exceptWeapons.ToList());
    }

	void OnEquipWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfo)
	{
        OnEquipWeaponSelectedHandler(position, weaponInfo, true);
	}

    /// <summary>
    /// Puts weaponInfo into slotSelected. If the slot already showed a weapon, that weapon's type
    /// is removed first, and the new type is added unless it is already present. With
    /// showFloatingPanel true, the target moves to the next slot while slotSelected is below 3 and
    /// unequipped unlocked weapons remain; otherwise the panel is hidden. For example, with 3
    /// unlocked weapons, filling slot 1 so that 3 are equipped hides the panel.
    /// </summary>
    void OnEquipWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfo, bool showFloatingPanel)
    {
        if(slotSelected < 0)
        {
            return;
        }

        if (buttonAdds[slotSelected].GetComponent<Image>().sprite != defaultButtonSprite)
        {
            selectedWeaponList.Remove(buttonWeapons[slotSelected].type);
            PlayerPrefsManager.SetEquipedWeapon(selectedWeaponList);
        }

        if (!selectedWeaponList.Contains(weaponInfo.type))
        {
            selectedWeaponList.Add(weaponInfo.type);
            PlayerPrefsManager.SetEquipedWeapon(selectedWeaponList);
        }
            
        buttonWeapons[slotSelected] = weaponInfo;
        buttonAdds[slotSelected].GetComponent<Image>().sprite = weaponInfo.displaySprites.equipSprite;
        SingletonBehaviour<SoundManager>.Instance.PlaySoundEquipWeapon();
        PlayerPrefsManager.SetEquipedWeapon(selectedWeaponList);

        if (!showFloatingPanel)
        {
            return;
        }
        
        if (slotSelected < 3 && selectedWeaponList.Count < weaponOriginalList.Count)
        {
            slotSelected++;
        }
        else
        {
            floatingEquipPanel.Hide();
            return;
        }

        var exceptWeapons = weaponOriginalList.Except(selectedWeaponList);      
        ShowFloatingPanel(buttonAdds[slotSelected].transform.position, exceptWeapons.ToList());
    }

    /// <summary>
    /// Turns the list of types back into info objects in the order of showWeaponList. Every entry
    /// in weaponInforList that matches a type is included.
    /// </summary>
    void ShowFloatingPanel(Vector3 position, List<WEAPON_TYPE> showWeaponList)
    {
        List<BaseWeaponInfor> showWeaponInforList = new List<BaseWeaponInfor>();
        foreach (WEAPON_TYPE weaponType in showWeaponList)
        {
            for (int j = 0; j < weaponInforList.Count; j++)
            {
                if (weaponType == weaponInforList[j].type)
                {
                    showWeaponInforList.Add(weaponInforList[j]);
                }
            }
        }     

        floatingEquipPanel.Show(position, showWeaponInforList);
    }

    /// <summary>
    /// Positive button of the "not enough gems" dialog: opens the bank menu. The negative button
    /// does nothing beyond closing the dialog.
    /// </summary>
    private void OnClickedPopupOK()
    {
        BankMenu.Show();
    }

    private void OnClickedPopupClose()
    {
        
    }

    public void OnRubyButtonClick()
    {
        BankMenu.Show();
    }

    public void OnGoldButtonClick()
    {
        BankMenu.Show();
    }
}
