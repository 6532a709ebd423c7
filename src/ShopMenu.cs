/*
 * Runs a two-part shop screen, one part for weapons and one for items, where each part has a list
 * panel and a detail panel. Start looks up the equipment store and the equipment manager in the
 * scene, loads both lists, wires the panel and top-bar callbacks, and shows the first entry of
 * each list. When the player presses upgrade in a detail panel, an upgrade dialog previews the
 * current and next power levels and the cost. Confirming asks the store to unlock or upgrade, and
 * its callback either writes the returned entry back into the shared list and redraws both panels,
 * or offers a trip to BankMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopMenu : SimpleMenu<ShopMenu> {
	public TopBarMenu topBarMenu;

	public ListShopWeaponController weaponListPanel;
	public WeaponShopDetail weaponDetailPanel;

	public ListShopItemController itemListPanel;
	public ItemShopDetail itemDetailPanel;

	/// <summary>
	/// Shared with the list panels: after a store success the entry at the selected position is
	/// replaced in place and the same list is handed back to the panel.
	/// </summary>
	public List<BaseWeaponInfor> weaponInforList;
	public List<BaseItemInfor> itemInforList;

	/// <summary>
	/// Found by scene search in Start; it carries out the unlock and upgrade requests whose
	/// callbacks refresh the panels.
	/// </summary>
	private EquipmentsStore equipmentsStore;
	/// <summary>
	/// Supplies both lists and the upgraders used to preview the next level; when it is not found,
	/// the inspector-assigned lists are kept and no next-level preview is built.
	/// </summary>
	private PlayerEquipmentsManager playerEquipmentsManager;

	void Start() {
		equipmentsStore = FindObjectOfType<EquipmentsStore>();
		playerEquipmentsManager = FindObjectOfType<PlayerEquipmentsManager>();
		if (playerEquipmentsManager != null) {
			// The lists are loaded before any panel receives them, because the panels below are
			// given these references.
			weaponInforList = playerEquipmentsManager.GetWeaponInforList();
			itemInforList = playerEquipmentsManager.GetItemInforList();
		}

		if (weaponListPanel != null) {
			// The selection is set before the list is assigned and shown, so the first row is
			// drawn as selected.
			weaponListPanel.selectedIndex = 0;
			weaponListPanel.onWeaponSelected = OnShopWeaponSelectedHandler;
			weaponListPanel.WeaponList = weaponInforList;

			weaponListPanel.Show(0);
		}

		if (weaponDetailPanel != null) {
			weaponDetailPanel.onUpgradeButtonHandler = OnUpgradeWeaponButtonHander;
		}

		if (itemListPanel != null) {
			itemListPanel.selectedIndex = 0;
			itemListPanel.onItemSelected = OnShopItemSelectedHandler;
			itemListPanel.ItemList = itemInforList;

			itemListPanel.Show(0);
		}

		if (itemDetailPanel != null) {
			itemDetailPanel.onUpgradeButtonHandler = OnUpgradeItemButtonHandler;
		}

		topBarMenu.BtnLeftAction = OnBackPressed;
		topBarMenu.BtnRubyAction = OnRubyButtonClick;
		topBarMenu.BtnGoldAction = OnGoldButtonClick;

		// Calls the selection handlers directly so the detail panels show entry 0 without a click;
		// both lists must hold at least one entry here.
		OnShopWeaponSelectedHandler(0, weaponInforList[0]);
		OnShopItemSelectedHandler(0, itemInforList[0]);
	}

	/// <summary>
	/// Keeps the list panel's selected index in step with the clicked row and shows that entry in
	/// the detail panel.
	/// </summary>
	void OnShopItemSelectedHandler(int position, BaseItemInfor itemInfo) {
		if (itemListPanel != null) {
			itemListPanel.selectedIndex = position;
		}
		if (itemDetailPanel != null) {
			itemDetailPanel.Show(position, itemInfo);
		}
	}

	/// <summary>
	/// A locked item gets the title "UNLOCK" and its unlock cost, and nextInfor stays null. An
	/// unlocked item asks the upgrader for its type for the info at the upgrader's own currentLevel
	/// + 1, which becomes the preview of the next level.
	/// </summary>
	void OnUpgradeItemButtonHandler(int position, BaseItemInfor itemInfor) {
		if (itemInfor == null) {
			return;
		}

		string dialogTitle = "UPGRADE";
		OpCoin cost = itemInfor.cost;
		BaseItemInfor nextInfor = null;

		if (!itemInfor.isUnlock) {
			dialogTitle = "UNLOCK";
			cost = itemInfor.costToUnlock;
		} else if (playerEquipmentsManager != null) {
			BaseItemUpgrader<BaseItemInfor> itemUpgrader = playerEquipmentsManager.GetItemUpgrader(itemInfor.type);
			if (itemUpgrader != null) {
				nextInfor = itemUpgrader.GetInfor(itemUpgrader.currentLevel + 1);
			}
		}

		// Tinh current level
		float currentLevel = (float)itemInfor.level / (itemInfor.maxLevel - 1);
		// The level bar is level / (maxLevel - 1), so with maxLevel 5 a level of 3 gives 0.75 and
		// level 4 fills it. Level 0 is shown as 0.1 instead of 0.
		if (itemInfor.level == 0) {
			currentLevel = 0.1f;
		}

		// With a next level, each old bar is the current value and each new bar the next value,
		// both divided by a GameConfig maximum. Without one, the old bar is 0 and the new bar
		// carries the current value. Cool down is inverted, so a shorter delay fills more: a
		// minimum of 0.5 and a delay of 2 give 0.25, and a delay of 0 gives 0 instead of dividing.
		// A cost of zero or less is sent as an empty string; "N0" groups digits with no decimals.
		new UpgradeDialogBuilder()
			.SetDialogTitle(dialogTitle)
			.SetWeaponTitle(itemInfor.title)
			.SetWeaponIcon(itemInfor.displaySprites.equipSprite)
			.SetWeaponLevel(currentLevel)

			.SetPowerTitle1("Damage")
			.SetOldPowerLevel1(nextInfor == null ? 0f : itemInfor.damage / GameConfig.Instance.maxWeaponDamage)
			.SetNewPowerLevel1(nextInfor == null ? itemInfor.damage / GameConfig.Instance.maxWeaponDamage : nextInfor.damage / GameConfig.Instance.maxWeaponDamage)

			.SetPowerTitle2("Cool Down")
			.SetOldPowerLevel2(nextInfor == null ? 0f : itemInfor.delay == 0 ? 0f : GameConfig.Instance.minItemCoolDownDelay / itemInfor.delay)
			.SetNewPowerLevel2(nextInfor == null ? itemInfor.delay == 0 ? 0f : GameConfig.Instance.minItemCoolDownDelay / itemInfor.delay : nextInfor.delay == 0 ? 0f : GameConfig.Instance.minItemCoolDownDelay / nextInfor.delay)

			.SetPowerTitle3("Duration")
			.SetOldPowerLevel3(nextInfor == null ? 0f : itemInfor.duration / GameConfig.Instance.maxItemDuration)
			.SetNewPowerLevel3(nextInfor == null ? itemInfor.duration / GameConfig.Instance.maxItemDuration : nextInfor.duration / GameConfig.Instance.maxItemDuration)

			.SetCostInGold(cost.gold <= 0 ? string.Empty : cost.gold.ToString("N0"))
			.SetCostInRuby(cost.ruby <= 0 ? string.Empty : cost.ruby.ToString("N0"))

			.SetOnPositiveButtonClick(() => {
				// UpgradeDialog.Hide also removes both button listeners, so this confirm action is
				// cleared before the store request begins.
				UpgradeDialog.Hide();
				UpgradeItem(position, itemInfor);
			})
			.Show();
	}

	/// <summary>
	/// Chooses unlock or upgrade from isUnlock, and both callbacks behave alike. position must
	/// still point at the same entry in itemInforList when the callback runs. Any status other than
	/// OK leads to the same notice.
	/// </summary>
	void UpgradeItem(int position, BaseItemInfor itemInfor) {
		if (itemInfor == null) {
			return;
		}

		if (!itemInfor.isUnlock) {
			equipmentsStore.UnlockItem(itemInfor, (Response response, BaseItemInfor unlockedItem) => {
				if (response.status == ErrorCode.OK) {
					if (unlockedItem != null) {
						// The returned entry replaces the old one at the same index. The list is
						// then reassigned and Show(0) is called, and the detail panel shows the
						// new entry.
						itemInforList[position] = unlockedItem;
						if (itemListPanel != null) {
							itemListPanel.ItemList = itemInforList;
							itemListPanel.Show(0);
						}
						if (itemDetailPanel != null) {
							itemDetailPanel.Show(position, unlockedItem);
						}
					}
				} else {
					// OK on this notice closes it and opens BankMenu; the negative button only
					// closes it.
					new DialogBuilder()
						.SetTitle("NOTICE")
						.SetMessage("You don't have enough gems!\nGo and buy some gems now?")
						.SetOnPositiveButtonClick(OnClickedPopupOK)
						.SetOnNegativeButtonClick(OnClickedPopupClose)
						.Show();
				}
			});
		} else {
			equipmentsStore.UpgradeItem(itemInfor, (Response response, BaseItemInfor upgradedItem) => {
				if (response.status == ErrorCode.OK) {
					if (upgradedItem != null) {
						itemInforList[position] = upgradedItem;
						if (itemListPanel != null) {
							itemListPanel.ItemList = itemInforList;
							itemListPanel.Show(0);
						}
						if (itemDetailPanel != null) {
							itemDetailPanel.Show(position, upgradedItem);
						}
					}
				} else {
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
	/// Weapon counterpart of the item selection handler; Start also calls it for entry 0.
	/// </summary>
	void OnShopWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfo) {
		if (weaponListPanel != null) {
			weaponListPanel.selectedIndex = position;
		}
		if (weaponDetailPanel != null) {
			weaponDetailPanel.Show(position, weaponInfo);
		}
	}

	/// <summary>
	/// Builds the preview in the same way as the item dialog. Power 2 is minWeaponFireRate /
	/// fireRate, and a fireRate of 0 gives 0. Power 3 is ammoInClip / maxWeaponBackpackAmmo,
	/// computed as a float, so 30 over 120 gives 0.25. No power titles are set here.
	/// </summary>
	void OnUpgradeWeaponButtonHander(int position, BaseWeaponInfor weaponInfor) {
		if (weaponInfor == null) {
			return;
		}

		string dialogTitle = "UPGRADE";
		OpCoin cost = weaponInfor.cost;
		BaseWeaponInfor nextInfor = null;

		if (!weaponInfor.isUnlock) {
			dialogTitle = "UNLOCK";
			cost = weaponInfor.costToUnlock;
		} else if (playerEquipmentsManager != null) {
			BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader = playerEquipmentsManager.GetWeaponUpgrader(weaponInfor.type);
			if (weaponUpgrader != null) {
				nextInfor = weaponUpgrader.GetInfor(weaponUpgrader.currentLevel + 1);
			}
		}

		// Tinh current level
		float currentLevel = (float)weaponInfor.level / (weaponInfor.maxLevel - 1);
		if (weaponInfor.level == 0) {
			currentLevel = 0.1f;
		}

		new UpgradeDialogBuilder()
			.SetDialogTitle(dialogTitle)
			.SetWeaponTitle(weaponInfor.title)
			.SetWeaponIcon(weaponInfor.displaySprites.equipSprite)
			.SetWeaponLevel(currentLevel)

			.SetOldPowerLevel1(nextInfor == null ? 0f : weaponInfor.damage / GameConfig.Instance.maxWeaponDamage)
			.SetNewPowerLevel1(nextInfor == null ? weaponInfor.damage / GameConfig.Instance.maxWeaponDamage : nextInfor.damage / GameConfig.Instance.maxWeaponDamage)

			.SetOldPowerLevel2(nextInfor == null ? 0f : weaponInfor.fireRate == 0 ? 0f : GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate)
			.SetNewPowerLevel2(nextInfor == null ? weaponInfor.fireRate == 0 ? 0f : GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate : nextInfor.fireRate == 0 ? 0f : GameConfig.Instance.minWeaponFireRate / nextInfor.fireRate)

			.SetOldPowerLevel3(nextInfor == null ? 0f : (float)weaponInfor.ammoInClip / GameConfig.Instance.maxWeaponBackpackAmmo)
			.SetNewPowerLevel3(nextInfor == null ? (float)weaponInfor.ammoInClip / GameConfig.Instance.maxWeaponBackpackAmmo : (float)nextInfor.ammoInClip / GameConfig.Instance.maxWeaponBackpackAmmo)

			.SetCostInGold(cost.gold <= 0 ? string.Empty : cost.gold.ToString("N0"))
			.SetCostInRuby(cost.ruby <= 0 ? string.Empty : cost.ruby.ToString("N0"))

			.SetOnPositiveButtonClick(() => {
				UpgradeDialog.Hide();
				UpgradeWeapon(position, weaponInfor);
			})
			.Show();
	}

	/// <summary>
	/// Same unlock-or-upgrade flow as UpgradeItem, for weapons. A successful weapon result also
	/// calls UpgradeTime on the detail panel.
	/// </summary>
	void UpgradeWeapon(int position, BaseWeaponInfor weaponInfor) {
		if (weaponInfor == null) {
			return;
		}

		if (!weaponInfor.isUnlock) {
			equipmentsStore.UnlockWeapon(weaponInfor, (Response response, BaseWeaponInfor unlockedWeapon) => {
				if (response.status == ErrorCode.OK) {
					if (unlockedWeapon != null) {
						weaponInforList[position] = unlockedWeapon;
						if (weaponListPanel != null) {
							weaponListPanel.WeaponList = weaponInforList;
							weaponListPanel.Show(0);
						}
						if (weaponDetailPanel != null) {
							weaponDetailPanel.Show(position, unlockedWeapon);
						}
						weaponDetailPanel.UpgradeTime();
					}
				} else {
					new DialogBuilder()
						.SetTitle("NOTICE")
						.SetMessage("You don't have enough gems!\nGo and buy some gems now?")
						.SetOnPositiveButtonClick(OnClickedPopupOK)
						.SetOnNegativeButtonClick(OnClickedPopupClose)
						.Show();
				}
			});
		} else {
			equipmentsStore.UpgradeWeapon(weaponInfor, (Response response, BaseWeaponInfor upgradedWeapon) => {
				if (response.status == ErrorCode.OK) {
					if (upgradedWeapon != null) {
						weaponInforList[position] = upgradedWeapon;
						if (weaponListPanel != null) {
							weaponListPanel.WeaponList = weaponInforList;
							weaponListPanel.Show(0);
						}
						if (weaponDetailPanel != null) {
							weaponDetailPanel.Show(position, upgradedWeapon);
						}
						weaponDetailPanel.UpgradeTime();
					}
				} else {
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
	/// Both dialog buttons close the notice first; only the positive one goes on to the bank.
	/// </summary>
	void OnClickedPopupOK() {
		DialogMenu.Hide();
		BankMenu.Show();
	}

	void OnClickedPopupClose() {
		DialogMenu.Hide();
	}

	/// <summary>
	/// The gold and ruby buttons both open the same bank menu.
	/// </summary>
	public void OnRubyButtonClick() {
		BankMenu.Show();
	}

	public void OnGoldButtonClick() {
		BankMenu.Show();
	}

}
