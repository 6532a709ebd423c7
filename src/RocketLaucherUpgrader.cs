/*
 * Produces rocket launcher stats from the shared weapon scaling, then sets the radius from
 * baseRadius, which stays the same at every level.
 */
using UnityEngine;

public class RocketLaucherUpgrader : BaseWeaponUpgrader<BaseWeaponInfor> {
	[Header ("Radius")]
	public float baseRadius;

	public override BaseWeaponInfor GetInfor (int level) {
		BaseWeaponInfor t = new RocketLaucherInfor ();
		t = GetUpgradeInfor (t, level);
		(t as RocketLaucherInfor).radius = baseRadius;
		return t;
	}

	public override BaseWeaponInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	protected override void InitKeys () {
		this.levelKey = "ROCKET_LEVEL";
		this.unlockKey = "ROCKET_UNLOCK";
	}
}
