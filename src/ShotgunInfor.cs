/*
 * Weapon data adding an attack distance and a per-shot bullet count.
 */
using UnityEngine;

public class ShotgunInfor : BaseWeaponInfor {
	public float distanceAttack;
	public int oneShotBulletsNo;
}
