/*
 * Produces health item stats purely from the shared item scaling, with level and unlock state
 * saved under its own prefs keys.
 */
using UnityEngine;

public class HealthItemUpgrader : BaseItemUpgrader<HealthItemInfor> {
	public override HealthItemInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	public override HealthItemInfor GetInfor (int level) {
		HealthItemInfor t = new HealthItemInfor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}

	protected override void InitKeys () {
		this.levelKey = "HEALTH_LEVEL";
		this.unlockKey = "HEALTH_UNLOCK";
	}
}
