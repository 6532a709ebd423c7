/*
 * Produces shotgun stats from the shared weapon scaling in a plain BaseWeaponInfor, with level and
 * unlock state kept under the SHOTGUN_LEVEL and SHOTGUN_UNLOCK prefs keys.
 */
using UnityEngine;

public class ShotGunUpgrader : BaseWeaponUpgrader<BaseWeaponInfor> {
	[Header ("Special")]
	public float baseDistanceAttack;
	public int baseOneShotBulletsNo;

	public override BaseWeaponInfor GetInfor (int level) {
		BaseWeaponInfor t = new BaseWeaponInfor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}

	public override BaseWeaponInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	protected override void InitKeys () {
		this.levelKey = "SHOTGUN_LEVEL";
		this.unlockKey = "SHOTGUN_UNLOCK";
	}
}
