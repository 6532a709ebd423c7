/*
 * One grenade slot in the HUD. It keeps enable and active flags, shows the item icon, and reports
 * clicks or drag starts to its listener with its index. PlayRecuperateEffect disables the slot and
 * runs a coroutine that drains an overlay fill from 1 to 0 over the given time. When the overlay
 * is empty, the coroutine raises the grenade-full-charged event, enables the slot again and shows
 * the indicator.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InGameItemSlot : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Used both as the recharge overlay and as the highlight when the slot is active.
    /// </summary>
    public Image lightSprite;
    public Image itemIcon;

    public Sprite defaultIcon;
    public GameObject activeIndicator;



    private bool isActive;
    private bool isEnable;

    /// <summary>
    /// Index within the list, handed back to onItemSlotClickListener on a click.
    /// </summary>
    private int pos;

    public delegate void OnItemSlotClickListener(int pos);
    public OnItemSlotClickListener onItemSlotClickListener;


    public void Enable(BaseGrenade item, int pos)
    {
        this.pos = pos;
        itemIcon.sprite = item.displaySprites.inGameSprite;
        lightSprite.sprite = item.displaySprites.inGameSpriteInactive;
        lightSprite.gameObject.SetActive(false);
        lightSprite.fillAmount = 1;
        itemIcon.gameObject.SetActive(true);
        activeIndicator.SetActive(false);
        // The overlay and indicator are hidden, so the slot looks idle until it is activated or
        // recharged.
        isEnable = true;
    }

    public void Disable()
    {
        isEnable = false;
        lightSprite.gameObject.SetActive(false);
        activeIndicator.SetActive(false);
        itemIcon.sprite = defaultIcon;
        itemIcon.gameObject.SetActive(true);
    }

    public void Active()
    {
        if (!isEnable)
        {
            return;
        }
        if (isActive)
        {
            return;
        }
        isActive = true;
        lightSprite.gameObject.SetActive(true);
        // The overlay is reset to full, because a finished recharge leaves it at zero.
        lightSprite.fillAmount = 1;
        activeIndicator.SetActive(true);
    }

    public void DeActive()
    {
        isActive = false;
        lightSprite.gameObject.SetActive(false);
        activeIndicator.SetActive(false);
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

    public void OnItemSlotClick()
    {
        if (!isEnable)
        {
            return;
        }

        if (onItemSlotClickListener != null)
        {
            onItemSlotClickListener(pos);
        }
    }

    public void PlayRecuperateEffect(float time)
    {
        // isActive is cleared as well, so Active can light the slot again after the recharge.
        isEnable = false;
        isActive = false;
        // Stopping the coroutine by name first means a new recharge restarts the bar instead of
        // running beside the old one.
        StopCoroutine("ShowRecuperateBar");
        StartCoroutine("ShowRecuperateBar", time);
    }

    IEnumerator ShowRecuperateBar(float time)
    {
        lightSprite.gameObject.SetActive(true);
        float elapsedTime = 0f;

        lightSprite.fillAmount = 1;
        while (lightSprite.fillAmount > 0)
        {
            elapsedTime += Time.deltaTime;
            // Lerp clamps t, so the fill reaches exactly 0. With time 4, after 1 second the fill
            // is 0.75. With time 0 it ends on the first frame.
            lightSprite.fillAmount = Mathf.Lerp(1f, 0, elapsedTime / time);
            yield return null;
        }

        // The event is raised before isEnable is set, so listeners still see the slot as disabled.
        GlobalEventsTrigger.TriggerEventGrenadeFullCharged(this);
        isEnable = true;
        activeIndicator.SetActive(true);
        yield return 0;
    }

    #region Drag Methods

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Starting a drag counts as a click, with the same enable check.
        OnItemSlotClick();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // While dragging, the overlay shows and the indicator is hidden.
        lightSprite.gameObject.SetActive(true);
        activeIndicator.SetActive(false);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        
    }

    #endregion
}
