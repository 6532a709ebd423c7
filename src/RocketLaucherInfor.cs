/*
 * Weapon data adding a single radius value.
 */
using UnityEngine;

public class RocketLaucherInfor : BaseWeaponInfor {
	public float radius;
}
