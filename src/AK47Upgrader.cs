using UnityEngine;

/// <summary>
/// AK47 upgrader using only the shared gun formula.
/// </summary>
public class AK47Upgrader : BaseWeaponUpgrader<BaseWeaponInfor> {
	public override BaseWeaponInfor GetCurrentInfor () {
		return GetInfor (currentLevel);
	}

	protected override void InitKeys () {
		this.levelKey = "AK47_LEVEL";
		this.unlockKey = "AK47_UNLOCK";
	}

	public override BaseWeaponInfor GetInfor (int level) {
		BaseWeaponInfor t = new BaseWeaponInfor ();
		t = GetUpgradeInfor (t, level);
		return t;
	}
}
