/*
 * Spawns an item through SpawnerManager and, when the spawned object has a BaseGrenade and an
 * upgrader is set, copies one level's stats onto it. A negative level, the default, uses the
 * upgrader's current data; any other value asks for that level.
 */
using UnityEngine;

class ItemCreator
{
    public GameObject itemPrefab;

    public BaseItemUpgrader<BaseItemInfor> itemUpgrader;

    public ItemCreator(GameObject grenadePrefab, BaseItemUpgrader<BaseItemInfor> itemUpgrader)
    {
        this.itemPrefab = grenadePrefab;
        this.itemUpgrader = itemUpgrader;
    }

    public BaseItemInfor GetItemInfor(int level = -1)
    {
        BaseItemInfor infor = null;

        if (level < 0)
        {
            infor = itemUpgrader.GetCurrentInfor();
        }
        else
        {
            infor = itemUpgrader.GetInfor(level);
        }

        return infor;
    }

    public GameObject BuildItem(int level = -1)
    {
        if (itemPrefab == null)
        {
            return null;
        }

        GameObject go = SpawnerManager.Instance.Instantiate(itemPrefab);
        BaseGrenade grenade = go.GetComponent<BaseGrenade>();
        
        if (grenade!= null && itemUpgrader != null)
        {
            BaseItemInfor infor = GetItemInfor(level);

            // With no data for the level, the spawned object keeps the values it already had.
            if (infor == null)
            {
                return go;
            }

            // Only these six fields are overwritten.
            grenade.title = infor.title;
            grenade.damage = infor.damage;
            grenade.affectDuration = infor.duration;
            grenade.affectRate = infor.fireRate;
            grenade.radius = infor.radius;
            grenade.delay = infor.delay;
        }
        return go;
    }
}
