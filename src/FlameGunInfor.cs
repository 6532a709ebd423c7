/*
 * Weapon data for the flame gun with no fields beyond the shared weapon ones.
 */
using UnityEngine;

public class FlameGunInfor : BaseWeaponInfor {

}
