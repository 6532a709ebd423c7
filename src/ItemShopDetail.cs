/*
 * Detail card for a shop item: Show stores the item and its list position, fills the icon, title,
 * stat bars and level bar, and labels the button Unlock or Upgrade or hides it at max level. The
 * button listener added in Awake hands the stored position and item to onUpgradeButtonHandler.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ItemShopDetail : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI weaponTitle;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Image weaponLevel;
    [SerializeField]
    private Button btnUpgrade;
    [SerializeField]
    private Image damageLevel, fireRateLevel, ammoLevel;
    [SerializeField]
    private Animator itemDetailAnimator;

    private int position;
    public OnUpgradeButtonHandler onUpgradeButtonHandler;

    private BaseItemInfor itemInfor;

    private void Awake()
    {
        if (btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(true);
            // The lambda reads position and itemInfor at click time, so it always reports the item
            // from the latest Show.
            btnUpgrade.onClick.AddListener(() =>
            {
                if (onUpgradeButtonHandler != null)
                {
                    onUpgradeButtonHandler(position, itemInfor);
                }
            });
        }
    }

   

    public void Show(int position, BaseItemInfor itemInfor)
    {
        this.position = position;
        this.itemInfor = itemInfor;

        if (iconImage != null)
        {
            // The equip sprite takes priority over the shop sprite; for a locked item, the locked
            // sprite replaces both further down.
            if (itemInfor.displaySprites.equipSprite != null)
            {
                iconImage.sprite = itemInfor.displaySprites.equipSprite;
            }
            else if (itemInfor.displaySprites.shopSprite != null)
            {
                iconImage.sprite = itemInfor.displaySprites.shopSprite;
            }
        }

        if(weaponTitle != null && itemInfor.title != null)
        {
            weaponTitle.text = itemInfor.title;
        }

        //Set text for button
        if (btnUpgrade != null)
        {
            btnUpgrade.gameObject.SetActive(true);
            btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Unlock";
        }

        if(iconImage !=null && itemInfor.isUnlock == false && itemInfor.displaySprites.equipSpriteLocked!= null)
        {
            iconImage.sprite = itemInfor.displaySprites.equipSpriteLocked;
        }

        if (itemInfor.isUnlock == true && btnUpgrade != null)
        {
            btnUpgrade.GetComponentInChildren<TextMeshProUGUI>().text = "Upgrade";
        }
        

        //Set info
        if (damageLevel != null)
        {
            damageLevel.fillAmount = (itemInfor.damage)/GameConfig.Instance.maxItemDamage;
        }

        if (ammoLevel != null)
        {
            ammoLevel.fillAmount = (itemInfor.duration) / GameConfig.Instance.maxItemDuration;
        }

        if (fireRateLevel != null)
        {
            // The fill is inverse to the delay: with a minimum delay of 0.2 and a delay of 0.5,
            // the bar fills to 0.4; a delay of zero or less leaves it empty.
            if(itemInfor.delay > 0)
                fireRateLevel.fillAmount = GameConfig.Instance.minItemCoolDownDelay/ itemInfor.delay;
            else
                fireRateLevel.fillAmount = 0;
        }

        if (weaponLevel != null)
        {
            // Level 3 of 5 fills (3 - 1) / (5 - 1) = 0.5.
            weaponLevel.fillAmount = (float)(itemInfor.level - 1) / (itemInfor.maxLevel - 1);

            if (itemInfor.level == 1)
            {
                // Level 1 would compute 0, so a small fill is shown instead.
                weaponLevel.fillAmount = 0.1f;
            }
        }

        // Hiding comes last and overrides the button that was shown again above on every Show.
        if(itemInfor.level >= itemInfor.maxLevel && btnUpgrade != null)
        {
            btnUpgrade.gameObject
                .SetActive(false);
        } 
    }

    public void UpgradeTime()
    {
        if (itemDetailAnimator != null)
        {
            itemDetailAnimator.SetTrigger("upgradeTime");
        }
    }

    public delegate void OnUpgradeButtonHandler(int position, BaseItemInfor itemInfor);
}
