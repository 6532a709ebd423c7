/*
 * Produces stats for the second drop item: the shared item scaling, then a health increase
 * percentage copied unchanged from baseHealthIncreasingPercent at every level.
 */
using UnityEngine;

public class ItemDrop02Upgrader : BaseItemUpgrader<ItemDrop02Infor> {
	public float baseHealthIncreasingPercent;

	public override ItemDrop02Infor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	public override ItemDrop02Infor GetInfor (int level) {
		ItemDrop02Infor t = new ItemDrop02Infor ();
		t = GetUpgradeInfor (t, level);
		t.healthIncreasingPercent = baseHealthIncreasingPercent;
		return t;
	}

	protected override void InitKeys () {
		this.levelKey = "ITEM02_LEVEL";
		this.unlockKey = "ITEM02_UNLOCK";
	}
}
