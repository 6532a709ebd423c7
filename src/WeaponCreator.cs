/*
 * Keeps a weapon prefab with its upgrader and looks up upgrade data: a negative level, the
 * default, gives the upgrader's current data, and any other level asks for that level.
 */
using UnityEngine;

class WeaponCreator
{
    public GameObject weaponPrefab;

    public BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader;

    public WeaponCreator(GameObject weaponPrefab, BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader)
    {
        this.weaponPrefab = weaponPrefab;
        this.weaponUpgrader = weaponUpgrader;
    }

    public BaseWeaponInfor GetWeaponInfor(int level = -1)
    {
        BaseWeaponInfor infor = null;

        if (level < 0)
        {
            infor = weaponUpgrader.GetCurrentInfor();
        }
        else
        {
            infor = weaponUpgrader.GetInfor(level);
        }

        return infor;
    }
}
