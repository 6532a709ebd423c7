/*
 * Produces minigun stats from the shared weapon scaling, then sets the bonus zombie count to its
 * base value, so that count does not grow with level.
 */
using UnityEngine;

public class MiniGunUpgrader : BaseWeaponUpgrader<BaseWeaponInfor> {
	[Header ("Special")]
	public int baseBonusZombies;

	public override BaseWeaponInfor GetInfor (int level) {
		BaseWeaponInfor t = new MiniGunInfor ();
		t = GetUpgradeInfor (t, level);
		(t as MiniGunInfor).bonusZombies = baseBonusZombies;
		return t;
	}

	public override BaseWeaponInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	protected override void InitKeys () {
		this.levelKey = "MINIGUN_LEVEL";
		this.unlockKey = "MINI_UNLOCK";
	}
}
