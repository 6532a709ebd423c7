/*
 * Item data adding a health increase percentage.
 */
using UnityEngine;

public class ItemDrop02Infor : BaseItemInfor {
	public float healthIncreasingPercent;
}
