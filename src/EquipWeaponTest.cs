/*
 * Equips the player with a test loadout set in the inspector. For each form, it sends "Build" plus
 * WeaponName as a message to this GameObject. The matching Build method asks
 * PlayerEquipmentsManager for an object at the form's Level and writes it into a
 * WeaponTestingMessageReference. Each weapon that is built is hidden. Those whose forms have
 * IsActive set become PlayerEquipmentContainer.activeGuns, in form order, and each one
 * recalculates its ammo. Every item form is built and hidden whatever its IsActive says, and the
 * non-null results become activeItems.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class WeaponTestingForm
{
    public bool IsActive = false;
    public int Level = 0;
    /// <summary>
    /// Must match the suffix of a Build method below, for example "AK47" reaches BuildAK47; the
    /// form names "ShootGun" and "Rocket" are the ones that reach the shotgun and rocket builders.
    /// </summary>
    public string WeaponName = "WeaponName";
}

/// <summary>
/// A class, so the Build handler's write to weaponResult is seen by the caller after SendMessage
/// returns.
/// </summary>
public class WeaponTestingMessageReference
{
    public int level;
    public GameObject weaponResult;
}

public class EquipWeaponTest : MonoBehaviour
{
    [Header("Weapons")]
    public WeaponTestingForm[] weaponTestingForms;

    [Header("Items")]
    public WeaponTestingForm[] itemTestingForms;

    PlayerEquipmentsManager playerEquipmentsManager;
    GameObject[] weaponList;
    /// <summary>
    /// One flag per weapon form, by the same index as weaponTestingForms and weaponList.
    /// </summary>
    bool[] weaponEquip;
    bool[] itemEquip;
    List<GameObject> selectedWeaponList = new List<GameObject>();
    List<GameObject> selectedItemList = new List<GameObject>();
    void Start()
    {
        weaponEquip = new bool[weaponTestingForms.Length];
        for (int i = 0; i < weaponEquip.Length; i++)
        {
            weaponEquip[i] = weaponTestingForms[i].IsActive;
        }

        playerEquipmentsManager = FindObjectOfType<PlayerEquipmentsManager>();

        if (playerEquipmentsManager != null)
        {
            weaponList = GetTestingWeaponList();

            for (int i = 0; i < weaponList.Length; i++)
            {
                if (weaponList[i] != null)
                {
                    // Every weapon built is hidden, including the ones selected below.
                    weaponList[i].SetActive(false);
                }
            }
        }

        // weaponList is only filled when a PlayerEquipmentsManager exists; without one, or for a
        // form that built nothing, no weapon is selected.
        for (int i = 0; i < weaponEquip.Length; i++)
        {

            if (weaponEquip[i] && weaponList != null && weaponList[i] != null)
            {
                selectedWeaponList.Add(weaponList[i]);
            }
        }

        // Replaces the active guns outright. With forms AK47 active, MiniGun inactive and Rocket
        // active, the array holds the AK47 and the rocket, in that order.
        SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns = selectedWeaponList.ToArray();

        for (int i = 0; i < SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns.Length; i++)
        {
            // Each selected weapon is expected to carry a BaseWeapon component.
            SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns[i].GetComponent<BaseWeapon>().ReCalculateCurrentAmmo();
        }

        // Items that built nothing are left out.
        SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeItems = System.Array.FindAll(GetTestingItemList(), item => item != null);
    }

    GameObject[] GetTestingWeaponList()
    {
        GameObject[] result = new GameObject[weaponTestingForms.Length];

        for (int i = 0; i < result.Length; i++)
        {
            WeaponTestingMessageReference messageRef = new WeaponTestingMessageReference()
            {
                level = weaponTestingForms[i].Level,
                weaponResult = null
            };

            // SendMessage calls the method of that name on every component of this GameObject. If
            // none matches, weaponResult stays null and that slot is empty.
            SendMessage(string.Format("Build{0}", weaponTestingForms[i].WeaponName), messageRef);
            result[i] = messageRef.weaponResult;
        }

        return result;
    }

    GameObject[] GetTestingItemList()
    {
        GameObject[] result = new GameObject[itemTestingForms.Length];

        for (int i = 0; i < result.Length; i++)
        {
            WeaponTestingMessageReference messageRef = new WeaponTestingMessageReference()
            {
                level = itemTestingForms[i].Level,
                weaponResult = null
            };

            // Items are hidden as soon as they are built, unlike weapons, which are hidden later
            // in Start.
            SendMessage(string.Format("Build{0}", itemTestingForms[i].WeaponName), messageRef);
            if (messageRef.weaponResult != null)
            {
                messageRef.weaponResult.SetActive(false);
            }
            result[i] = messageRef.weaponResult;
        }

        return result;
    }

    #region Weapon
    public void BuildM4A1(WeaponTestingMessageReference messageRef)
    {
        // Each Build handler does the same thing: it passes the form's level to the manager and
        // stores the object it returns.
        messageRef.weaponResult = playerEquipmentsManager.BuildM4A1(messageRef.level);
    }

    public void BuildAK47(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildAK47(messageRef.level);
    }

    public void BuildMiniGun(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildMiniGun(messageRef.level);
    }

    public void BuildShootGun(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildShotGun(messageRef.level);
    }

    public void BuildChainSaw(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildChainsaw(messageRef.level);
    }

    public void BuildBladeGun(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildBladeGun(messageRef.level);
    }

    public void BuildRocket(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildRocketLaucher(messageRef.level);
    }

    public void BuildFlameThrower(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildFlameGun(messageRef.level);
    }
    #endregion


    #region Item
    public void BuildFireGrenade(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildFireGrenade(messageRef.level);
    }

    public void BuildIceGrenade(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildIceGrenade(messageRef.level);
    }

    public void BuildNormalGrenade(WeaponTestingMessageReference messageRef)
    {
        messageRef.weaponResult = playerEquipmentsManager.BuildNormalGrenade(messageRef.level);
    }
    #endregion
}
