/*
 * Produces ice grenade stats from the shared item scaling alone, with level and unlock state
 * stored under its own prefs keys.
 */
using UnityEngine;

public class IceGrenadeUpgrader : BaseItemUpgrader<BaseItemInfor> {
	public override BaseItemInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	public override BaseItemInfor GetInfor (int level) {
		BaseItemInfor t = new IceGrenadeInfor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}

	protected override void InitKeys () {
		this.levelKey = "ICE_GRE_LEVEL";
		this.unlockKey = "ICE_GRE_UNLOCK";
	}
}
