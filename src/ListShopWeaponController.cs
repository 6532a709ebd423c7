/*
 * Shows weapons in a list view. Show wires the handlers and rebuilds one row per weapon; loaded
 * rows are drawn from weaponList, taps report the index and weapon to onWeaponSelected, and the
 * row at index 1 is kept in ak47Object.
 */
using System.Collections.Generic;

using UnityEngine;

public class ListShopWeaponController : MonoBehaviour
{
	[SerializeField]
	private AddComponent.List _list = null;
	[SerializeField]
	private AddComponent.ListItemBase _listItem = null;

	public delegate void OnWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfor);
	public OnWeaponSelectedHandler onWeaponSelected;

	public int selectedIndex = 0;

	private List<BaseWeaponInfor> weaponList;

	public GameObject ak47Object;

	/// <summary>
	/// Rows are assumed to be ListWeaponItem. The star fill is 0.1 at level 1, else (level - 1) /
	/// (maxLevel - 1), so level 2 of 3 fills 0.5.
	/// </summary>
	private void HandleOnItemLoadedHandler(AddComponent.ListItemBase item)
	{
		// The modulo wraps the index, so 4 with 3 weapons draws weapon 1.
		BaseWeaponInfor info = weaponList[item.Index % weaponList.Count];
		(item as ListWeaponItem).SetItemSelected(item.Index == selectedIndex);
		(item as ListWeaponItem).SetImage(info.displaySprites.shopSprite);
		// A redrawn or reused row may still hold a locked entry's black tint, so the tint starts white.
		(item as ListWeaponItem).SetUnlock(true);
		if (!info.isUnlock) {
			if (info.displaySprites.equipSpriteLocked != null) {
				(item as ListWeaponItem).SetImage(info.displaySprites.equipSpriteLocked);
			} else {
				(item as ListWeaponItem).SetUnlock(info.isUnlock);
			}
		}
		(item as ListWeaponItem).SetStarLevel(info.level == 1 ? 0.1f : (float)(info.level - 1) / (info.maxLevel - 1));
		// Stored on every load of that row, so the field follows the latest rebuilt row.
		if (item.Index == 1) 
		{
			ak47Object = item.gameObject;
		}
	}

	private void HandleOnItemSelectedHandler(AddComponent.ListItemBase item)
	{
		(item as ListWeaponItem).SetItemSelected(true);

		if (this.onWeaponSelected != null)
		{
			// This index is not wrapped, and selectedIndex is left unchanged.
			this.onWeaponSelected(item.Index, weaponList[item.Index]);
		}

		_list.NotifyDataSetChange();
	}

	public void Show(int focusIndex = 0)
	{
		if (weaponList == null) { return; }
		_list.onItemLoaded = HandleOnItemLoadedHandler;
		this._list.onItemSelected = HandleOnItemSelectedHandler;
		this._list.Destroy();
		this._list.Create(this.weaponList.Count, this._listItem);
		this._list.gameObject.SetActive(true);
	}

	public List<BaseWeaponInfor> WeaponList
	{
		get { return weaponList;}
		set { weaponList = value;}
	}

	/// <summary>
	/// Returns the serialized list view itself.
	/// </summary>
	public AddComponent.List GetList()
	{
		return _list;
	}
}
