/*
 * Builds the player's weapon and grenade GameObjects from prefabs and fills each spawned component
 * with stats read from a per-type upgrader found in the scene. WeaponInit pairs each prefab with
 * its upgrader in two creator lists and fills two static type-to-builder dictionaries. The lookup
 * and build methods read those lists and dictionaries, so they only work after init has run, in
 * Awake when isTesting is set and in Start otherwise. Every Build method takes the same path:
 * return null if the prefab is unassigned, spawn through SpawnerManager, pick current or
 * given-level stats, copy them onto the component, and parent the object under the
 * PlayerEquipmentContainer singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Core.Enums;

public class PlayerEquipmentsManager : MonoBehaviour
{

    #region Fields
    /// <summary>
    /// Creator pairs in a fixed order (M4A1, AK47, chainsaw, shotgun, minigun, rocket, flame,
    /// blade). The upgrader and info lookups below search and return results in this order.
    /// </summary>
    List<WeaponCreator> weaponCreatorList;
    /// <summary>
    /// Grenade creator pairs, in the order normal, fire, ice.
    /// </summary>
    List<ItemCreator> itemCreatorList;
    /// <summary>
    /// Upgraders are not assigned in the inspector. WeaponInit locates them in the scene, so each
    /// one must exist there before its Build method runs with an assigned prefab.
    /// </summary>
    M4A1Upgrader m4a1Upgrader;
    AK47Upgrader ak47Upgrader;
    MiniGunUpgrader miniGunUpgrader;
    ChainsawUpgrader chainSawUpgrader;
    ShotGunUpgrader shotGunUpgrader;
    BladeGunUpgrader bladeGunUpgrader;
    RocketLaucherUpgrader rocketLaucherUpgrader;
    FlameGunUpgrader flameGunUpgrader;
    FireGrenadeUpgrader fireGrenadeUpgrader;
    IceGrenadeUpgrader iceGrenadeUpgrader;
    NormalGrenadeUpgrader normalGrenadeUpgrader;

    /// <summary>
    /// Prefabs are assigned in the inspector. Leaving one empty makes its Build method return null
    /// instead of spawning.
    /// </summary>
    public GameObject m4a1Prefab;
    public GameObject ak47Prefab;
    public GameObject miniGunPrefab;
    public GameObject chainSawPrefab;
    public GameObject shotGunPrefab;
    public GameObject bladePrefab;
    public GameObject rocketLaucherPrefab;
    public GameObject flameGunPrefab;
    public GameObject iceGrenadePrefab;
    public GameObject normalGrenadePrefab;
    public GameObject fireGrenadePrefab;

    /// <summary>
    /// These are static, so every instance shares them. Each WeaponInit call replaces both
    /// dictionaries and binds the delegates to that instance's Build methods.
    /// </summary>
    static Dictionary<WEAPON_TYPE, BuildDelegate> WeaponCreator;
    static Dictionary<ITEM_TYPE, BuildDelegate> ItemCreator;
    #endregion

    public bool isTesting;

    /// <summary>
    /// Matches the Build methods, whose optional level parameter lets them be stored here directly.
    /// A negative level means the upgrader's current stats.
    /// </summary>
    public delegate GameObject BuildDelegate(int level);

    #region MonoBehaviour Callbacks
    /// <summary>
    /// With isTesting set, init runs in Awake, so the lists and dictionaries are ready before any
    /// other object's Start uses them.
    /// </summary>
    void Awake()
    {
        if (isTesting)
            WeaponInit();
    }

    /// <summary>
    /// On the normal path, init waits until Start, which runs only after every Awake in the scene
    /// has finished.
    /// </summary>
    void Start()
    {
        if (!isTesting)
            WeaponInit();
    }

    private void WeaponInit()
    {
        // Each lookup returns the first active object of that type, or null if the scene has none.
        m4a1Upgrader = FindObjectOfType<M4A1Upgrader>();
        ak47Upgrader = FindObjectOfType<AK47Upgrader>();
        miniGunUpgrader = FindObjectOfType<MiniGunUpgrader>();
        chainSawUpgrader = FindObjectOfType<ChainsawUpgrader>();
        bladeGunUpgrader = FindObjectOfType<BladeGunUpgrader>();
        shotGunUpgrader = FindObjectOfType<ShotGunUpgrader>();
        rocketLaucherUpgrader = FindObjectOfType<RocketLaucherUpgrader>();
        flameGunUpgrader = FindObjectOfType<FlameGunUpgrader>();
        fireGrenadeUpgrader = FindObjectOfType<FireGrenadeUpgrader>();
        iceGrenadeUpgrader = FindObjectOfType<IceGrenadeUpgrader>();
        normalGrenadeUpgrader = FindObjectOfType<NormalGrenadeUpgrader>();


        // Capacity 8 matches the eight weapon pairs added below.
        weaponCreatorList = new List<WeaponCreator>(8);
        weaponCreatorList.Add(new WeaponCreator(m4a1Prefab, m4a1Upgrader));
        weaponCreatorList.Add(new WeaponCreator(ak47Prefab, ak47Upgrader));
        weaponCreatorList.Add(new WeaponCreator(chainSawPrefab, chainSawUpgrader));
        weaponCreatorList.Add(new WeaponCreator(shotGunPrefab, shotGunUpgrader));
        weaponCreatorList.Add(new WeaponCreator(miniGunPrefab, miniGunUpgrader));
        weaponCreatorList.Add(new WeaponCreator(rocketLaucherPrefab, rocketLaucherUpgrader));
        weaponCreatorList.Add(new WeaponCreator(flameGunPrefab, flameGunUpgrader));
        weaponCreatorList.Add(new WeaponCreator(bladePrefab, bladeGunUpgrader));


        // Capacity 3 matches the three grenade pairs added below.
        itemCreatorList = new List<ItemCreator>(3);
        itemCreatorList.Add(new ItemCreator(normalGrenadePrefab, normalGrenadeUpgrader));
        itemCreatorList.Add(new ItemCreator(fireGrenadePrefab, fireGrenadeUpgrader));
        itemCreatorList.Add(new ItemCreator(iceGrenadePrefab, iceGrenadeUpgrader));

        // Add build methods for builder
        WeaponCreator = new Dictionary<WEAPON_TYPE, BuildDelegate>();
        // Dictionary.Add throws on a duplicate key, so each type may appear only once. A type left
        // out here leaves its slot null in BuildWeapons.
        WeaponCreator.Add(WEAPON_TYPE.M4A1, BuildM4A1);
        WeaponCreator.Add(WEAPON_TYPE.AK47, BuildAK47);
        WeaponCreator.Add(WEAPON_TYPE.BLADE, BuildBladeGun);
        WeaponCreator.Add(WEAPON_TYPE.CHAINSAW, BuildChainsaw);
        WeaponCreator.Add(WEAPON_TYPE.FLAME, BuildFlameGun);
        WeaponCreator.Add(WEAPON_TYPE.MINIGUN, BuildMiniGun);
        WeaponCreator.Add(WEAPON_TYPE.ROCKET, BuildRocketLaucher);
        WeaponCreator.Add(WEAPON_TYPE.SHOTGUN, BuildShotGun);

        ItemCreator = new Dictionary<ITEM_TYPE, BuildDelegate>();
        ItemCreator.Add(ITEM_TYPE.NORMAL_GRENADE, BuildNormalGrenade);
        ItemCreator.Add(ITEM_TYPE.FIRE_GRENADE, BuildFireGrenade);
        ItemCreator.Add(ITEM_TYPE.ICE_GRENADE, BuildIceGrenade);
    }

    /// <summary>
    /// Unity calls this after a scene loads. Index 0 is the first scene in the build settings, and
    /// loading it destroys every child of this object.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (level == 0)
            ClearWeapons();
    }

    #endregion

    void ClearWeapons()
    {
        // Destroy is deferred until the end of the frame, so destroying children while iterating
        // over them does not skip any.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Linear search that returns the first creator whose upgrader type matches, or null when none
    /// does. It needs WeaponInit to have run, because weaponCreatorList is null before that.
    /// </summary>
    public BaseWeaponUpgrader<BaseWeaponInfor> GetWeaponUpgrader(WEAPON_TYPE type)
    {
        foreach (var item in weaponCreatorList)
        {
            if (item.weaponUpgrader.type == type)
            {
                return item.weaponUpgrader;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search over the grenade creators. It also returns null for an unmatched type and needs
    /// init first.
    /// </summary>
    public BaseItemUpgrader<BaseItemInfor> GetItemUpgrader(ITEM_TYPE type)
    {
        foreach (var item in itemCreatorList)
        {
            if (item.itemUpgrader.type == type)
            {
                return item.itemUpgrader;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new list with one info per weapon creator in creator-list order, so index 0 is
    /// M4A1 and index 7 is the blade gun.
    /// </summary>
    public List<BaseWeaponInfor> GetWeaponInforList()
    {
        List<BaseWeaponInfor> l = new List<BaseWeaponInfor>();
        foreach (var item in weaponCreatorList)
        {
            l.Add(item.GetWeaponInfor());
        }
        return l;
    }

    /// <summary>
    /// Returns one info per grenade creator in the order normal, fire, ice.
    /// </summary>
    public List<BaseItemInfor> GetItemInforList()
    {
        List<BaseItemInfor> l = new List<BaseItemInfor>();
        foreach (var item in itemCreatorList)
        {
            l.Add(item.GetItemInfor());
        }
        return l;
    }

    /// <summary>
    /// The result has one slot per requested type, in request order. Duplicates spawn separate
    /// objects, and a type with no builder leaves its slot null.
    /// </summary>
    public GameObject[] BuildWeapons(List<WEAPON_TYPE> weaponList)
    {
        GameObject[] weapons = new GameObject[weaponList.Count];
        for (int i = 0; i < weaponList.Count; i++)
        {
            BuildDelegate bd = null;
            WeaponCreator.TryGetValue(weaponList[i], out bd);
            if (bd != null)
            {
                // -1 asks the builder for the upgrader's current-level stats.
                weapons[i] = bd(-1);
            }
        }
        return weapons;
    }

    /// <summary>
    /// Grenade version of BuildWeapons, with the same slot, duplicate and null rules.
    /// </summary>
    public GameObject[] BuildItems(List<ITEM_TYPE> itemList)
    {
        GameObject[] items = new GameObject[itemList.Count];
        for (int i = 0; i < itemList.Count; i++)
        {
            BuildDelegate bd = null;
            ItemCreator.TryGetValue(itemList[i], out bd);
            if (bd != null)
            {
                items[i] = bd(-1);
            }
        }
        return items;
    }

    /// <summary>
    /// Single-item form of BuildItems. It returns null when the type has no builder or its builder
    /// finds no prefab.
    /// </summary>
    public GameObject BuildItem(ITEM_TYPE itemType)
    {
        BuildDelegate bd = null;
        ItemCreator.TryGetValue(itemType, out bd);
        return bd != null ? bd(-1) : null;
    }

    /// <summary>
    /// Get List current weapon available in game
    /// </summary>
    /// <returns></returns>
    public GameObject[] GetWeaponList()
    {
        // Slots are filled out of call order. The resulting layout is 0 M4A1, 1 AK47, 2 minigun, 3
        // chainsaw, 4 blade, 5 shotgun, 6 rocket, 7 flame, which differs from the
        // weaponCreatorList order. Each call spawns a new object at the current level.
        GameObject[] weapons = new GameObject[8];
        weapons[0] = BuildM4A1();
        weapons[1] = BuildAK47();
        weapons[5] = BuildShotGun();
        weapons[7] = BuildFlameGun();
        weapons[3] = BuildChainsaw();
        weapons[2] = BuildMiniGun();
        weapons[6] = BuildRocketLaucher();
        weapons[4] = BuildBladeGun();
        return weapons;
    }

    /// <summary>
    /// Get List current item available in game
    /// </summary>
    /// <returns></returns>
    public GameObject[] GetItemList()
    {
        // Layout is 0 fire, 1 ice, 2 normal, unlike itemCreatorList, which starts with the normal
        // grenade.
        GameObject[] items = new GameObject[3];
        items[0] = BuildFireGrenade();
        items[1] = BuildIceGrenade();
        items[2] = BuildNormalGrenade();
        return items;
    }

    #region Methods for building weapon and item

    public GameObject BuildM4A1(int level = -1)
    {
        // An unassigned prefab is treated as an unavailable weapon: nothing is spawned and the
        // caller gets null.
        if (m4a1Prefab == null)
            return null;

        // The spawned prefab must carry a Weapon_M4A1 component for the assignments below.
        GameObject go = SpawnerManager.Instance.Instantiate(m4a1Prefab);
        var w = go.GetComponent<Weapon_M4A1>();
        M4A1Infor infor = null;
        // A negative level, including the default -1, selects the current upgrade stats. Zero or
        // above asks the upgrader for that specific level instead.
        if (level < 0)
        {
            // The cast requires the upgrader to return an M4A1Infor. Any other type throws
            // InvalidCastException.
            infor = (M4A1Infor)m4a1Upgrader.GetCurrentInfor();
        }
        else
        {
            infor = (M4A1Infor)m4a1Upgrader.GetInfor(level);
        }
        w.title = infor.title;
        w.damage = infor.damage;
        w.fireRate = infor.fireRate;
        w.criticalChance = infor.critChance;
        w.maxClip = infor.maxClip;
        w.ammoInClip = infor.ammoInClip;
        w.displaySprites = infor.displaySprites;
        // Every built object is parented under the PlayerEquipmentContainer singleton, not under
        // this manager.
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    public GameObject BuildAK47(int level = -1)
    {
        if (ak47Prefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(ak47Prefab);
        var w = go.GetComponent<Weapon_AK47>();
        // Same level rule as BuildM4A1, written as a conditional expression with no cast.
        var infor = level < 0 ? ak47Upgrader.GetCurrentInfor() : ak47Upgrader.GetInfor(level);
        w.title = infor.title;
        w.damage = infor.damage;
        w.fireRate = infor.fireRate;
        w.criticalChance = infor.critChance;
        w.maxClip = infor.maxClip;
        w.ammoInClip = infor.ammoInClip;
        w.displaySprites = infor.displaySprites;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    public GameObject BuildMiniGun(int level = -1)
    {
        if (miniGunPrefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(miniGunPrefab);
        var w = go.GetComponent<Weapon_Minigun>();
        // Only title, damage, fire rate, clip sizes and sprites are copied onto this weapon.
        var infor = level < 0 ? miniGunUpgrader.GetCurrentInfor() : miniGunUpgrader.GetInfor(level);
        w.title = infor.title;
        w.damage = infor.damage;
        w.fireRate = infor.fireRate;
        w.maxClip = infor.maxClip;
        w.ammoInClip = infor.ammoInClip;
        w.displaySprites = infor.displaySprites;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    public GameObject BuildShotGun(int level = -1)
    {
        if (shotGunPrefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(shotGunPrefab);
        // The prefab must carry a Weapon_ShootGun component. The stats are copied as for the
        // rifles.
        var w = go.GetComponent<Weapon_ShootGun>();
        var infor = level < 0 ? shotGunUpgrader.GetCurrentInfor() : shotGunUpgrader.GetInfor(level);
        w.title = infor.title;
        w.damage = infor.damage;
        w.fireRate = infor.fireRate;
        w.criticalChance = infor.critChance;
        w.maxClip = infor.maxClip;
        w.ammoInClip = infor.ammoInClip;
        w.displaySprites = infor.displaySprites;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    public GameObject BuildChainsaw(int level = -1)
    {
        if (chainSawPrefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(chainSawPrefab);
        // The chainsaw receives the same clip and ammo fields as the guns.
        var w = go.GetComponent<Weapon_ChainSaw>();
        var infor = level < 0 ? chainSawUpgrader.GetCurrentInfor() : chainSawUpgrader.GetInfor(level);
        w.title = infor.title;
        w.damage = infor.damage;
        w.fireRate = infor.fireRate;
        w.criticalChance = infor.critChance;
        w.maxClip = infor.maxClip;
        w.ammoInClip = infor.ammoInClip;
        w.displaySprites = infor.displaySprites;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    public GameObject BuildBladeGun(int level = -1)
    {
        if (bladePrefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(bladePrefab);
        var w = go.GetComponent<Weapon_SawBlade>();
        var infor = level < 0 ? bladeGunUpgrader.GetCurrentInfor() : bladeGunUpgrader.GetInfor(level);
        w.title = infor.title;
        w.damage = infor.damage;
        w.fireRate = infor.fireRate;
        w.criticalChance = infor.critChance;
        w.maxClip = infor.maxClip;
        w.ammoInClip = infor.ammoInClip;
        w.displaySprites = infor.displaySprites;
        // The blade gun also needs the count of child blades. Only BladeGunInfor carries that
        // field, so the info is cast just for this assignment.
        w.totalBladeGunChildCreated = ((BladeGunInfor)infor).totalChildBladeCreated;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    public GameObject BuildRocketLaucher(int level = -1)
    {
        if (rocketLaucherPrefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(rocketLaucherPrefab);
        // The prefab must carry a Weapon_Rocket component. The stats are copied with the same
        // level rule as the other weapons.
        var w = go.GetComponent<Weapon_Rocket>();
        var infor = level < 0 ? rocketLaucherUpgrader.GetCurrentInfor() : rocketLaucherUpgrader.GetInfor(level);
        w.title = infor.title;
        w.damage = infor.damage;
        w.fireRate = infor.fireRate;
        w.criticalChance = infor.critChance;
        w.maxClip = infor.maxClip;
        w.ammoInClip = infor.ammoInClip;
        w.displaySprites = infor.displaySprites;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    public GameObject BuildFlameGun(int level = -1)
    {
        if (flameGunPrefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(flameGunPrefab);
        // The prefab must carry a Weapon_FlameThrower component. It receives the same fields as
        // the rifles.
        var w = go.GetComponent<Weapon_FlameThrower>();
        var infor = level < 0 ? flameGunUpgrader.GetCurrentInfor() : flameGunUpgrader.GetInfor(level);
        w.title = infor.title;
        w.damage = infor.damage;
        w.fireRate = infor.fireRate;
        w.criticalChance = infor.critChance;
        w.maxClip = infor.maxClip;
        w.ammoInClip = infor.ammoInClip;
        w.displaySprites = infor.displaySprites;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    // Items

    public GameObject BuildFireGrenade(int level = -1)
    {
        if (fireGrenadePrefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(fireGrenadePrefab);
        // Grenade components take different fields from weapons: duration becomes affectDuration
        // and fireRate becomes affectRate, alongside radius and delay.
        var w = go.GetComponent<GrenadeMolotov>();
        FireGrenadeInfor infor = null;
        if (level < 0)
        {
            // The cast requires the upgrader to return a FireGrenadeInfor for the current level as
            // well as for an explicit one.
            infor = (FireGrenadeInfor)fireGrenadeUpgrader.GetCurrentInfor();
        }
        else
        {
            infor = (FireGrenadeInfor)fireGrenadeUpgrader.GetInfor(level);
        }
        w.title = infor.title;
        w.damage = infor.damage;
        w.affectDuration = infor.duration;
        w.affectRate = infor.fireRate;
        w.radius = infor.radius;
        w.delay = infor.delay;
        w.displaySprites = infor.displaySprites;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    public GameObject BuildIceGrenade(int level = -1)
    {
        if (iceGrenadePrefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(iceGrenadePrefab);
        // Same field mapping as BuildFireGrenade, applied to the GrenadeFreeze component.
        var w = go.GetComponent<GrenadeFreeze>();
        IceGrenadeInfor infor = null;
        if (level < 0)
        {
            infor = (IceGrenadeInfor)iceGrenadeUpgrader.GetCurrentInfor();
        }
        else
        {
            infor = (IceGrenadeInfor)iceGrenadeUpgrader.GetInfor(level);
        }
        w.title = infor.title;
        w.damage = infor.damage;
        w.affectDuration = infor.duration;
        w.affectRate = infor.fireRate;
        w.radius = infor.radius;
        w.delay = infor.delay;
        w.displaySprites = infor.displaySprites;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    public GameObject BuildNormalGrenade(int level = -1)
    {
        if (normalGrenadePrefab == null)
            return null;

        GameObject go = SpawnerManager.Instance.Instantiate(normalGrenadePrefab);
        // Same field mapping again, applied to the GrenadeNormal component with a
        // NormalGrenadeInfor cast.
        var w = go.GetComponent<GrenadeNormal>();
        NormalGrenadeInfor infor = null;
        if (level < 0)
        {
            infor = (NormalGrenadeInfor)normalGrenadeUpgrader.GetCurrentInfor();
        }
        else
        {
            infor = (NormalGrenadeInfor)normalGrenadeUpgrader.GetInfor(level);
        }
        w.title = infor.title;
        w.damage = infor.damage;
        w.affectDuration = infor.duration;
        w.affectRate = infor.fireRate;
        w.radius = infor.radius;
        w.delay = infor.delay;
        w.displaySprites = infor.displaySprites;
        go.transform.parent = SingletonBehaviour<PlayerEquipmentContainer>.Instance.transform;
        return go;
    }

    #endregion

}
