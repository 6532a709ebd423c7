/*
 * Produces fire grenade stats from the shared item scaling, then sets the movement reduction and
 * fire rate from their base values, which do not change with level.
 */
using UnityEngine;

public class FireGrenadeUpgrader : BaseItemUpgrader<BaseItemInfor> {
	public float baseEnemyMovingDecreasingPercent;
	public float baseFireRate;

	public override BaseItemInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	public override BaseItemInfor GetInfor (int level) {
		BaseItemInfor t = new FireGrenadeInfor ();
		t = GetUpgradeInfor (t, level);
		(t as FireGrenadeInfor).zombieMovingDecreasingPercent = baseEnemyMovingDecreasingPercent;
		(t as FireGrenadeInfor).fireRate = baseFireRate;
		return t;
	}

	protected override void InitKeys () {
		this.levelKey = "FIRE_GRE_LEVEL";
		this.unlockKey = "FIRE_GRE_UNLOCK";
	}
}
