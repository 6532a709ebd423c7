/*
 * Weapon data adding an integer count of bonus zombies.
 */
using UnityEngine;

public class MiniGunInfor : BaseWeaponInfor {
	public int bonusZombies;
}
