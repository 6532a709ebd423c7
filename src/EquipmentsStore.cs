using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//==================================================================
//================  FOR UPGRADING GUN  =============================
//==================================================================
public class EquipmentsStore : MonoBehaviour {
	// it's a trick due to function GetComponentsInChildren be able to catch object actived only
	private BaseWeaponUpgrader<BaseWeaponInfor>[] BaseWeaponUpgraders;
	private BaseItemUpgrader<BaseItemInfor>[] BaseItemUpgraders;

	private IEnumerator Start () {
		// Only finds upgraders whose concrete base is exactly BaseWeaponUpgrader of
		// BaseWeaponInfor; upgraders typed with a subclass are left out.
		BaseWeaponUpgraders = GetComponentsInChildren<BaseWeaponUpgrader<BaseWeaponInfor>> ();
		// Upgraders typed with an item subclass, like HealthItemUpgrader, do not match this lookup
		// and are not found.
		BaseItemUpgraders = GetComponentsInChildren<BaseItemUpgrader<BaseItemInfor>> ();
		// Waits a frame so the upgraders' Start has run Load before Unlock below saves over it.
		yield return new WaitForEndOfFrame ();

		// load of BaseWeaponUpgrader of m4a1, then active this weapon
		var m4A1Upgrader = GetWeaponUpgraderWithType (WEAPON_TYPE.M4A1);
		if (m4A1Upgrader != null) {
			// The starter weapon and grenade are unlocked and saved on every launch.
			m4A1Upgrader.Unlock ();
		}

		// load of BaseItemUpgrader of normal grenade, then active this item
		BaseItemUpgrader<BaseItemInfor> normalGrenadeUpgrader = GetItemUpgraderWithType (ITEM_TYPE.NORMAL_GRENADE);
		if (normalGrenadeUpgrader != null) {
			normalGrenadeUpgrader.Unlock ();
		}
	}

	// get a weapon upgrader with weapon type based on enumerate WEAPON_TYPE
	private BaseWeaponUpgrader<BaseWeaponInfor> GetWeaponUpgraderWithType (WEAPON_TYPE type) {
		for (int i = 0; i < BaseWeaponUpgraders.Length; i++) {
			if (BaseWeaponUpgraders[i].type == type) {
				return BaseWeaponUpgraders [i];
			}
		}

		return null;
	}

	// get a item upgrader with weapon type based on enumerate ITEM_TYPE
	private BaseItemUpgrader<BaseItemInfor> GetItemUpgraderWithType (ITEM_TYPE type) {
		for (int i = 0; i < BaseItemUpgraders.Length; i++) {
			if (BaseItemUpgraders [i].type == type) {
				return BaseItemUpgraders [i];
			}
		}

		return null;
	}

	// create weapon's infor with every BaseWeaponUpgrader
	public BaseWeaponInfor[] GetWeaponList () {
		BaseWeaponInfor[] weaponInfors = new BaseWeaponInfor [BaseWeaponUpgraders.Length];
		for (int i = 0; i < BaseWeaponUpgraders.Length; i++) {
			weaponInfors [i] = BaseWeaponUpgraders [i].GetCurrentInfor ();
		}

		return weaponInfors;
	}

	// path weaponInfor to takeup, type to check the corresponding BaseWeaponUpgrader
	// onUpgradeListener was used when listener to complete upgrading process
	// first response return RS_OK when item and money are enought to upgrade
	// second BaseWeaponInfor return base infor when item and money are enought to upgrade
	public void UpgradeWeapon (BaseWeaponInfor weaponInfor, System.Action<Response, BaseWeaponInfor> OnUpgradeListener) {
		BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader = GetWeaponUpgraderWithType (weaponInfor.type);
		if (weaponUpgrader != null) {
			if (!weaponUpgrader.CanUpgrade ()) {
				if (OnUpgradeListener != null) {
					OnUpgradeListener (new Response (2, "MAX LEVEL"), null);
				}
				return;
			}

			// Charges the cost stored in the passed infor, so a stale infor charges a stale price.
			MoneySystem.Instance.WithdrawOpCoin (weaponInfor.cost, (Response response) => {
				if (response.status == 0) {
					// after money was deducted, then run these codes
					weaponUpgrader.Upgrade ();
					if (OnUpgradeListener != null) {
						OnUpgradeListener (response, weaponUpgrader.GetCurrentInfor ());
					}
				} else if (OnUpgradeListener != null) {
					OnUpgradeListener (response, null);
				}
			});
		} else {
			if (OnUpgradeListener != null) {
				OnUpgradeListener (new Response (2, string.Empty), null);
			}
		}
	}

	public void UpgradeItem (BaseItemInfor itemInfor, System.Action<Response, BaseItemInfor> OnUpgradeListener) {
		BaseItemUpgrader<BaseItemInfor> itemUpgrader = GetItemUpgraderWithType (itemInfor.type);
		if (itemUpgrader != null) {
			if (!itemUpgrader.CanUpgrade ()) {
				if (OnUpgradeListener != null) {
					OnUpgradeListener (new Response (2, "MAX LEVEL"), null);
				}
				return;
			}

			MoneySystem.Instance.WithdrawOpCoin (itemInfor.cost, (Response response) => {
				if (response.status == 0) {
					// after money was deducted, then run these codes
					itemUpgrader.Upgrade ();
					if (OnUpgradeListener != null) {
						OnUpgradeListener (response, itemUpgrader.GetCurrentInfor ());
					}
				} else if (OnUpgradeListener != null) {
					OnUpgradeListener (response, null);
				}
			});
		} else {
			if (OnUpgradeListener != null) {
				OnUpgradeListener (new Response (2, string.Empty), null);
			}
		}
	}

	/// <summary>
	/// No check that the weapon is already unlocked, so an unlocked weapon can be charged again.
	/// </summary>
	public void UnlockWeapon (BaseWeaponInfor weaponInfor, System.Action<Response, BaseWeaponInfor> OnUpgradeListener) {
		BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader = GetWeaponUpgraderWithType (weaponInfor.type);
		if (weaponUpgrader != null) {
			MoneySystem.Instance.WithdrawOpCoin (weaponInfor.costToUnlock, (Response response) => {
				if (response.status == 0) {
					// after money was deducted, then run these codes
					weaponUpgrader.Unlock ();
					if (OnUpgradeListener != null) {
						OnUpgradeListener (response, weaponUpgrader.GetCurrentInfor ());
					}

					// Flag is set only after a paid weapon unlock.
					PlayerPrefsManager.SetInt ("UNLOCK_MORE_WEAPON", 1);
				} else if (OnUpgradeListener != null) {
					OnUpgradeListener (response, null);
				}
			});
		} else {
			if (OnUpgradeListener != null) {
				OnUpgradeListener (new Response (2, string.Empty), null);
			}
		}
	}

	public void UnlockItem (BaseItemInfor itemInfor, System.Action<Response, BaseItemInfor> OnUpgradeListener) {
		BaseItemUpgrader<BaseItemInfor> itemUpgrader = GetItemUpgraderWithType (itemInfor.type);
		if (itemUpgrader != null) {
			MoneySystem.Instance.WithdrawOpCoin (itemInfor.costToUnlock, (Response response) => {
				if (response.status == 0) {
					// after money was deducted, then run these codes
					itemUpgrader.Unlock ();
					if (OnUpgradeListener != null) {
						OnUpgradeListener (response, itemUpgrader.GetCurrentInfor ());
					}
				} else if (OnUpgradeListener != null) {
					OnUpgradeListener (response, null);
				}
			});
		} else {
			if (OnUpgradeListener != null) {
				OnUpgradeListener (new Response (2, string.Empty), null);
			}
		}
	}
}
