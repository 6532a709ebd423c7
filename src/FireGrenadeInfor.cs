/*
 * Item data adding the percentage by which enemy movement is reduced.
 */
using UnityEngine;

public class FireGrenadeInfor : BaseItemInfor {
	public float zombieMovingDecreasingPercent;
}
