/*
 * Fills one weapon's detail panel from a BaseWeaponInfor: icon, title, stat bars, level bar, and
 * the equip and upgrade buttons. Show stores the position and weapon it was given. The click
 * listeners added in Awake pass those stored values to onEquipButtonHandler or
 * onUpgradeButtonHandler, so a click always reports the weapon from the latest Show. Serialized
 * references are null-checked before Show or the listeners use them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopDetail : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI weaponTitle;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Image weaponLevel;
    [SerializeField]
    private Button btnEquip;
    [SerializeField]
    private Button btnUpgrade;
    [SerializeField]
    private Image damageLevel;
	[SerializeField]
	private Image fireRateLevel;
	[SerializeField]
	private Image ammoLevel;
    [SerializeField]
    private Animator weaponDetailAnimator;
 
    private int position;
    public delegate void OnEquipButtonHandler(int position, BaseWeaponInfor weaponInfor);
    public OnEquipButtonHandler onEquipButtonHandler;

    public delegate void OnUpgradeButtonHandler(int position, BaseWeaponInfor weaponInfor);
    public OnUpgradeButtonHandler onUpgradeButtonHandler;

    private BaseWeaponInfor weaponInfor;

    /// <summary>
    /// Set through ShowButtonEquip and read in Awake and Show. The equip listener is only added if
    /// this is still true when Awake runs.
    /// </summary>
    private bool isShowEquipButton = true;

    void Awake()
    {
        if (btnEquip != null && isShowEquipButton)
        {
            btnEquip.onClick.AddListener(() =>
            {
                if (onEquipButtonHandler != null)
                {
                    // Before any Show, these are 0 and null.
                    onEquipButtonHandler(position, weaponInfor);
                }
            });
        }

        if (btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(true);
            btnUpgrade.onClick.AddListener(() =>
            {
                if (onUpgradeButtonHandler != null)
                {
                    onUpgradeButtonHandler(position, weaponInfor);
                }
            });
        }
    }

    public void Show(int position, BaseWeaponInfor weaponInfor)
    {
        this.position = position;
        this.weaponInfor = weaponInfor;
        // Icon order is equipSprite, else shopSprite. A locked weapon that has an
        // equipSpriteLocked uses that instead, tilted 30 degrees. The rotation is reset first, so
        // a reused panel loses the tilt from an earlier locked weapon.
        if (iconImage != null && weaponInfor.displaySprites.equipSprite != null)
        {
            iconImage.sprite = weaponInfor.displaySprites.equipSprite;
        }
        else if (iconImage != null && weaponInfor.displaySprites.shopSprite != null)
        {
            iconImage.sprite = weaponInfor.displaySprites.shopSprite;
        }

        if (iconImage != null)
        {
            iconImage.transform.rotation = Quaternion.identity;
        }
        if (iconImage != null && !weaponInfor.isUnlock && weaponInfor.displaySprites.equipSpriteLocked != null)
        {
            iconImage.sprite = weaponInfor.displaySprites.equipSpriteLocked;
            iconImage.transform.rotation = Quaternion.Euler(0,0,30f);
        }

        if (weaponTitle != null && weaponInfor.title != null)
        {
            weaponTitle.text = weaponInfor.title;
        }

        if (btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(true);
        }

        // The upgrade button starts as Unlock with equip hidden. Only an unlocked weapon switches
        // the text to Upgrade and shows equip.
        if (btnUpgrade != null)
        {
            btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Unlock";
        }


        if (btnEquip != null)
        {
            btnEquip.gameObject.SetActive(false);
        }

        if (weaponInfor.isUnlock)
        {
            if (btnUpgrade != null)
            {
                btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Upgrade";
            }

            if (btnEquip != null && isShowEquipButton)
            {
                btnEquip.gameObject.SetActive(true);
            }
        }

        if (damageLevel != null)
        {
            damageLevel.fillAmount = weaponInfor.damage / GameConfig.Instance.maxWeaponDamage;
        }

		if (ammoLevel != null)
		{
			// Ammo per clip is shown as a share of the maximum backpack ammo. The float cast
			// avoids integer division, which would give 0 for any value below the maximum.
			ammoLevel.fillAmount = (float)weaponInfor.ammoInClip / GameConfig.Instance.maxWeaponBackpackAmmo;
		}

		if (fireRateLevel != null)
		{
			if (weaponInfor.fireRate > 0f)
			{
				// A smaller fireRate fills more of the bar: minWeaponFireRate 0.1 over fireRate
				// 0.2 gives 0.5. A zero or negative rate skips the division and shows an empty
				// bar.
				fireRateLevel.fillAmount = GameConfig.Instance.minWeaponFireRate / weaponInfor.fireRate;
			}
			else
			{
				fireRateLevel.fillAmount = 0f;
			}
		}

        if (weaponLevel != null)
        {
            // Level 3 of 5 gives 2 / 4 = 0.5. Level 1 is shown as 0.1 so the bar is not empty,
            // which also replaces the NaN from 0 / 0 when maxLevel is 1.
            weaponLevel.fillAmount = (float)(weaponInfor.level-1) / (weaponInfor.maxLevel-1);
            if (weaponInfor.level == 1)
            {
                weaponLevel.fillAmount = 0.1f;
            }
        }

        // At or above the maximum level the upgrade button is hidden, overriding its activation
        // earlier in Show.
        if (weaponInfor.level >= weaponInfor.maxLevel && btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(false);
        }
    }

    public void UpgradeTime()
    {
        if (weaponDetailAnimator != null)
        {
            weaponDetailAnimator.SetTrigger("upgradeTime");
        }
    }

    public void ShowButtonEquip(bool isShow)
    {
        // Kept so that a later Show hides equip even for an unlocked weapon.
        isShowEquipButton = isShow;
        if (btnEquip != null)
        {
            btnEquip.gameObject.SetActive(isShow);
        }
    }

    public Button GetUgradeBtn ()
	{
		return btnUpgrade;
	}

	public Button GetEquipBtn ()
	{
		return btnEquip;
	}
}
