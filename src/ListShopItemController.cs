/*
 * Shows shop items in a list view. Show wires the handlers and rebuilds one row per item; loaded
 * rows are drawn from itemList, and a tap reports the index and item to onItemSelected.
 */
using System.Collections.Generic;

using UnityEngine;

public class ListShopItemController : MonoBehaviour
{
	[SerializeField]
	private AddComponent.List _list = null;
	[SerializeField]
	private AddComponent.ListItemBase _listItem = null;

	public delegate void OnItemSelectedHandler(int position, BaseItemInfor itemInfor);
	public OnItemSelectedHandler onItemSelected;

	public int selectedIndex = 0;

	private List<BaseItemInfor> itemList;

	/// <summary>
	/// Rows are assumed to be ListWeaponItem. The star fill is 0.1 at level 1, else (level - 1) /
	/// (maxLevel - 1), so level 3 of 5 fills 0.5.
	/// </summary>
	private void HandleOnItemLoadedHandler(AddComponent.ListItemBase item)
	{
		// The modulo wraps an index back to the start: index 5 with 4 items draws item 1.
		BaseItemInfor info = itemList[item.Index % itemList.Count];
		(item as ListWeaponItem).SetItemSelected(item.Index == selectedIndex);
		(item as ListWeaponItem).SetImage(info.displaySprites.shopSprite);
		// A redrawn or reused row may still hold a locked entry's black tint, so the tint starts white.
		(item as ListWeaponItem).SetUnlock(true);
		if (!info.isUnlock)
		{
			if (info.displaySprites.equipSpriteLocked != null)
			{
				(item as ListWeaponItem).SetImage(info.displaySprites.equipSpriteLocked);
			}
			else
			{
				(item as ListWeaponItem).SetUnlock(info.isUnlock);
			}
		}
		(item as ListWeaponItem).SetStarLevel(info.level == 1 ? 0.1f : (float)(info.level - 1) / (info.maxLevel - 1));
	}

	private void HandleOnItemSelectedHandler(AddComponent.ListItemBase item)
	{
		(item as ListWeaponItem).SetItemSelected(true);

		if (this.onItemSelected != null)
		{
			// Unlike the load handler, this index is not wrapped, and selectedIndex is not changed
			// here.
			this.onItemSelected(item.Index, itemList[item.Index]);
		}

		_list.NotifyDataSetChange();
	}

	public void Show(int focusIndex = 0)
	{
		// Without an item list nothing is built and the list view keeps its old rows.
		if (itemList == null) { return; }
		_list.onItemLoaded = HandleOnItemLoadedHandler;
		this._list.onItemSelected = HandleOnItemSelectedHandler;
		this._list.Destroy();
		this._list.Create(this.itemList.Count, this._listItem);
		this._list.gameObject.SetActive(true);
	}

	public List<BaseItemInfor> ItemList { get => itemList; set => itemList = value; }
}
