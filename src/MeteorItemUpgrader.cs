/*
 * Produces meteor item stats from the shared item scaling alone, with level and unlock state under
 * its own prefs keys.
 */
using UnityEngine;

public class MeteorItemUpgrader : BaseItemUpgrader<MeteorItemInfor> {
	public override MeteorItemInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	public override MeteorItemInfor GetInfor (int level) {
		MeteorItemInfor t = new MeteorItemInfor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}

	protected override void InitKeys () {
		this.levelKey = "METEO_LEVEL";
		this.unlockKey = "METEO_UNLOCK";
	}
}
