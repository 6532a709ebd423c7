/*
 * Weapon data adding a cone radius and an attack distance for the chainsaw.
 */
using UnityEngine;

public class ChainSawInfor : BaseWeaponInfor {
	public float radiusCone;
	public float distanceAttack;
}
