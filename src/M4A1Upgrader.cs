/*
 * Produces M4A1 stats from the shared weapon scaling alone, with level and unlock state kept under
 * its own prefs keys.
 */
using UnityEngine;

public class M4A1Upgrader : BaseWeaponUpgrader<BaseWeaponInfor> {
	public override BaseWeaponInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	protected override void InitKeys () {
		this.levelKey = "M4A1_LEVEL";
		this.unlockKey = "M4A1_UNLOCK";
	}

	public override BaseWeaponInfor GetInfor (int level) {
		BaseWeaponInfor t = new M4A1Infor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}
}
