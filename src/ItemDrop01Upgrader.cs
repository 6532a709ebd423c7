/*
 * Produces stats for the first drop item: the shared item scaling plus an ammo increase
 * percentage.
 */
using UnityEngine;

/// <summary>
/// Ammo boost percent stays at base at every level.
/// </summary>
public class ItemDrop01Upgrader : BaseItemUpgrader<ItemDrop01Infor> {
	public float baseAmmoIncreasingPercent = 0.5f;

	public override ItemDrop01Infor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	public override ItemDrop01Infor GetInfor (int level) {
		ItemDrop01Infor t = new ItemDrop01Infor ();
		t = GetUpgradeInfor (t, level);
		// Assigned after GetUpgradeInfor, so the shared scaling cannot overwrite it.
		t.ammoIncreasingPercent = baseAmmoIncreasingPercent;
		return t;
	}

	protected override void InitKeys () {
		levelKey = "ITEM01_LEVEL";
		unlockKey = "ITEM01_UNLOCK";
	}
}
