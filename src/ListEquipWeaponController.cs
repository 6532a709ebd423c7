/*
 * Builds a scrolling list with one more item than the weapon list: item 0 is a clear-equipment
 * slot showing ClearEquipSprite, and item n shows and selects weapon n - 1. Show wires the load
 * and select callbacks, destroys the old items and creates new ones, so the weapon list must be
 * set before Show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AddComponent;


public class ListEquipWeaponController : MonoBehaviour
{
    [SerializeField]
    private List _list;
    [SerializeField]
    private ListItemBase _listItem;
    public OnWeaponSelectedHandler onWeaponSelected;
    public OnClearEquipHandler onClearEquip;
    private Sprite clearEquipSprite;
    private List<BaseWeaponInfor> weaponList;

    private void HandleOnItemLoadedHandler(ListItemBase item)
    {
        if(item.Index== 0)
        {
            (item as ListWeaponItem).SetImage(clearEquipSprite);
        }
        else
        {
            (item as ListWeaponItem).SetImage(weaponList[(item.Index -1) % weaponList.Count].displaySprites.equipSprite);
        }
    }

    private void HandleOnItemSelectedHandler(ListItemBase item)
    {
        if (item.Index == 0)
        {
            if (onClearEquip != null)
            {
                onClearEquip();
            }
        }
        else
        {
            if(onWeaponSelected != null)
            {
                // The position passed on is the weapon's index in the list, not the item's index.
                onWeaponSelected(item.Index - 1, weaponList[item.Index - 1]);
            }
        }
    }

    public void Show()
    {
        if(weaponList == null)
        {
            return;
        }
        _list.onItemLoaded = HandleOnItemLoadedHandler;
        _list.onItemSelected = HandleOnItemSelectedHandler;

        // Destroying first lets Show be called again with a new weapon list.
        _list.Destroy();
        _list.Create(weaponList.Count + 1, _listItem);
        _list.gameObject.SetActive(true);
    }

    public List<BaseWeaponInfor> WeaponList
    {
        get
        {
            return weaponList;
        }

        set
        {
            weaponList = value;
        }
    }

    public Sprite ClearEquipSprite
    {
        get
        {
            return clearEquipSprite;
        }

        set
        {
            clearEquipSprite = value;
        }
    }

    public delegate void OnClearEquipHandler();
    public delegate void OnWeaponSelectedHandler(int position, BaseWeaponInfor weaponInfor);
}
