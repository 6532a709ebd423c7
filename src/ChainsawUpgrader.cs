/*
 * Produces chainsaw stats by running the shared weapon scaling on a ChainSawInfor, then copying in
 * the cone radius and attack distance.
 */
using UnityEngine;

public class ChainsawUpgrader : BaseWeaponUpgrader<BaseWeaponInfor> {
	[Header ("Special")]
	public float baseRadiusCone;
	public float baseDistanceAttack;

	public BaseWeaponInfor GetChainsawUpgradeInfor (int level) {
		BaseWeaponInfor t = new ChainSawInfor ();
		// The two special fields are assigned after scaling, so they keep their base values at
		// every level.
		t = GetUpgradeInfor (t, level);
		(t as ChainSawInfor).radiusCone = baseRadiusCone;
		(t as ChainSawInfor).distanceAttack = baseDistanceAttack;
		return t;
	}

	public override BaseWeaponInfor GetCurrentInfor () {
		return GetChainsawUpgradeInfor (currentLevel);
	}

	public override BaseWeaponInfor GetInfor (int level) {
		return GetChainsawUpgradeInfor (level);
	}

	protected override void InitKeys () {
		this.levelKey = "CHAINSAW_LEVEL";
		this.unlockKey = "CHAINSAW_UNLOCK";
	}
}
