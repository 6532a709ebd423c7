using UnityEngine;

/// <summary>
/// Builds grenade items from a prefab with stats taken from an upgrade level.
/// </summary>
class ItemCreator
{
    public GameObject itemPrefab;

    public BaseItemUpgrader<BaseItemInfor> itemUpgrader;

    public ItemCreator(GameObject grenadePrefab, BaseItemUpgrader<BaseItemInfor> itemUpgrader)
    {
        this.itemPrefab = grenadePrefab;
        this.itemUpgrader = itemUpgrader;
    }

    /// <summary>
    /// A negative level uses the current upgrade, and any other value asks the upgrader for that
    /// level.
    /// </summary>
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

    /// <summary>
    /// Returns null only when there is no prefab. Without a BaseGrenade, an upgrader or stats for
    /// the level, the spawned object keeps the prefab's values.
    /// </summary>
    public GameObject BuildItem(int level = -1)
    {
        if (itemPrefab == null)
        {
            return null;
        }

        GameObject go = SpawnerManager.Instance.Instantiate(itemPrefab);
        BaseGrenade grenage = go.GetComponent<BaseGrenade>();
        
        if (grenage!= null && itemUpgrader != null)
        {
            BaseItemInfor infor = GetItemInfor(level);

            if (infor == null)
            {
                return go;
            }

            grenage.title = infor.title;
            grenage.damage = infor.damage;
            // The stat duration and fireRate map to the grenade's affectDuration and affectRate.
            grenage.affectDuration = infor.duration;
            grenage.affectRate = infor.fireRate;
            grenage.radius = infor.radius;
            grenage.delay = infor.delay;
        }
        return go;
    }
}
