using UnityEngine;

[SerializeField]
public class BaseWeaponInfor : BaseInfor {
	public WEAPON_TYPE type; // the weapon type determines which gun would use this infor
	/// <summary>
	/// Multiplied by (1 - fireRatePercentDecrease) each level, so it falls as level rises.
	/// </summary>
	public float fireRate; // is really important to weapon, due to it's a property of timming
	public int maxClip; // max clip of weapon, clip means magazine
	public int ammoInClip; // number of bullet on clip
	public float critChance;
}
