/*
 * Weapon data adding a level-scaled child blade count to the weapon fields.
 */
using UnityEngine;

public class BladeGunInfor : BaseWeaponInfor {
	public float totalChildBladeCreated;
}
