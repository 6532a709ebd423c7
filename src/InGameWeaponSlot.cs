/*
 * One weapon button in the HUD. Enable shows the weapon's equip sprite and routes the button's
 * click through OnWeaponSlotClick, which reports the slot index. Active and DeActive toggle the
 * highlight.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InGameWeaponSlot : MonoBehaviour
{
    public GameObject lightSprite;
    public Image weaponIcon;

    public Sprite defaultIcon;

    private bool isActive;
    private bool isEnable;

    /// <summary>
    /// Index reported to onWeaponSlotClickListener.
    /// </summary>
    private int pos;

    public delegate void OnWeaponSlotClickListener(int pos);
    public OnWeaponSlotClickListener onWeaponSlotClickListener;


    public void Enable(BaseWeapon weapon, int pos)
    {
        this.pos = pos;
        weaponIcon.sprite = weapon.displaySprites.equipSprite;
        lightSprite.SetActive(false);
        weaponIcon.gameObject.SetActive(true);
        isEnable = true;
        // Needs a Button on this GameObject. Each call adds OnWeaponSlotClick to its onClick.
        GetComponent<Button>().onClick.AddListener(OnWeaponSlotClick);
    }

    public void Disable()
    {
        isEnable = false;
        lightSprite.SetActive(false);
        // A disabled slot keeps its icon visible but shows defaultIcon.
        weaponIcon.sprite = defaultIcon;
        weaponIcon.gameObject.SetActive(true);
    }

    public void Active()
    {
        if (!isEnable)
        {
            return;
        }
        // Activating an already active slot changes nothing.
        if (isActive)
        {
            return;
        }
        isActive = true;
        lightSprite.SetActive(true);
    }

    public void DeActive()
    {
        isActive = false;
        lightSprite.SetActive(false);
    }

    public bool IsActive
    {
        get {
            return isActive;
        }
    }

    public bool IsEnable
    {
        get {
            return isEnable;
        }
    }

    public void OnWeaponSlotClick()
    {
        // Clicks on the slot that is already active are dropped, so no repeated gun switch is
        // sent.
        if (isActive || !isEnable)
        {
            return;
        }

        if (onWeaponSlotClickListener != null)
        {
            onWeaponSlotClickListener(pos);
        }
    }
}
