/*
 * Produces flame gun stats purely from the shared weapon scaling, keeping its level and unlock
 * state under its own prefs keys.
 */
using UnityEngine;

public class FlameGunUpgrader : BaseWeaponUpgrader<BaseWeaponInfor> {
	public override BaseWeaponInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	protected override void InitKeys () {
		this.levelKey = "FLAME_LEVEL";
		this.unlockKey = "FLAME_UNLOCK";
	}

	public override BaseWeaponInfor GetInfor (int level) {
		BaseWeaponInfor t = new FlameGunInfor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}
}
