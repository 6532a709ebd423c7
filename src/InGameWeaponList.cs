/*
 * Binds weapons to HUD weapon slots with one active at a time. SetWeaponList disables every slot,
 * then enables one slot per weapon and wires its click to Active. Active turns off any other
 * active slot, lights the chosen one and asks the player controller to switch gun.
 */
using DG.Tweening;
using UnityEngine;

public class InGameWeaponList : MonoBehaviour
{
    public InGameWeaponSlot[] weaponSlots;

    public BaseWeapon[] weapons;

    private PlayerController playerController;


    private void Start()
    {
        if (weapons != null && weapons.Length > 0)
        {
            SetWeaponList(weapons);
        }
        // Found by a scene search after the list is set up, so a switch is only sent once a
        // controller exists.
        playerController = FindObjectOfType<PlayerController>();
    }

    public void SetWeaponList(BaseWeapon[] weapons)
    {
        for (int i = 0; i < weaponSlots.Length; i++)
        {
            weaponSlots[i].Disable();
        }
        this.weapons = weapons;
        // Weapons must not outnumber weaponSlots, because the weapon index is used as the slot
        // index.
        for (int i = 0; i < weapons.Length; i++)
        {
            weaponSlots[i].Enable(weapons[i], i);
            weaponSlots[i].onWeaponSlotClickListener = Active;
        }
    }

    public void Active(int slot)
    {
        if (slot >= weaponSlots.Length)
        {
            return;
        }

        // A disabled slot is ignored, and so is any slot past the end of the array.
        if (!weaponSlots[slot].IsEnable)
        {
            return;
        }

        for (int i = 0; i < weaponSlots.Length; i++)
        {
            if (weaponSlots[i] != null && weaponSlots[i].IsActive)
            {
                weaponSlots[i].DeActive();
            }
        }

        weaponSlots[slot].Active();
        if (playerController != null)
        {
            playerController.SwitchGun(slot);
        }
    }
}
