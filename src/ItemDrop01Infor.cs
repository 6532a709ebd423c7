/*
 * Item data adding an ammo increase percentage.
 */
using UnityEngine;

public class ItemDrop01Infor : BaseItemInfor {
	public float ammoIncreasingPercent;
}
