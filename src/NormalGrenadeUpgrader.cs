/*
 * Produces normal grenade stats from the shared item scaling alone, saving level and unlock state
 * under its own prefs keys.
 */
using UnityEngine;

public class NormalGrenadeUpgrader : BaseItemUpgrader<BaseItemInfor> {
	public override BaseItemInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	public override BaseItemInfor GetInfor (int level) {
		BaseItemInfor t = new NormalGrenadeInfor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}

	protected override void InitKeys () {
		this.levelKey = "NOR_GRE_LEVEL";
		this.unlockKey = "NOR_GRE_UNLOCK";
	}
}
