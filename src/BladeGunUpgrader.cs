/*
 * Produces blade gun stats: the shared weapon scaling, plus a child blade count that grows by
 * baseChildBladePercentIncreasing per level, stored in a BladeGunInfor.
 */
using UnityEngine;

public class BladeGunUpgrader : BaseWeaponUpgrader<BaseWeaponInfor> {
	[Header ("Blade Gun Attributes")]
	public float baseChildBladeCreated;
	public float baseChildBladePercentIncreasing = 0.1f;

	/// <summary>
	/// Keeps the blade count that GetUpgradeInfor scales by level.
	/// </summary>
	public BaseWeaponInfor GetBladeUpgradeInfor (int level) {
		BaseWeaponInfor t = new BladeGunInfor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}

	public override BaseWeaponInfor GetCurrentInfor () {
		return GetBladeUpgradeInfor (currentLevel);
	}

	public override BaseWeaponInfor GetInfor (int level) {
		BaseWeaponInfor t = new BladeGunInfor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}

	protected override BaseWeaponInfor GetUpgradeInfor (BaseWeaponInfor t, int level) {
		// The incoming object is replaced, so every caller receives a fresh BladeGunInfor whatever
		// it passes in.
		t = new BladeGunInfor ();
		t = base.GetUpgradeInfor (t, level);
		BladeGunInfor bladeGunInfor = t as BladeGunInfor;
		bladeGunInfor.totalChildBladeCreated = baseChildBladeCreated;
		// The count compounds per level: 4 blades at 10% become 4.4 at level 1 and 4.84 at level
		// 2.
		for (int i = 1; i <= level; i++) {
			bladeGunInfor.totalChildBladeCreated *= (1f + baseChildBladePercentIncreasing);
		}
		return bladeGunInfor;
	}

	protected override void InitKeys () {
		this.levelKey = "BLAKE_KEY";
		this.unlockKey = "BLADE_UNLOCK";
	}
}
