/*
 * Binds grenade items to HUD slots and keeps at most one slot active. SetItemList disables every
 * slot, then enables one slot per item, wires its click to Active and starts its recharge from the
 * item's delay. Reset repeats that setup without disabling the extra slots. Active turns off any
 * other active slot, lights the chosen one and tells the player controller to switch grenade.
 */
using UnityEngine;

public class InGameItemList : MonoBehaviour
{
    public InGameItemSlot[] itemSlots;

    public BaseGrenade[] items;

    private PlayerController playerController;


    private void Start()
    {
        if (items != null && items.Length > 0)
        {
            SetItemList(items);
        }
        playerController = Finder.Instance.playerController;
    }

    public void SetItemList(BaseGrenade[] items)
    {
        // Slots beyond the number of items stay disabled, with their default icon.
        for (int i = 0; i < itemSlots.Length; i++)
        {
            itemSlots[i].Disable();
        }
        this.items = items;
        // Items must not outnumber itemSlots, because each item index is used directly as a slot
        // index.
        for (int i = 0; i < items.Length; i++)
        {
            var index = i;
            itemSlots[index].Enable(items[index], index);
            itemSlots[index].onItemSlotClickListener = Active;
            // Recharging disables the slot, so a newly set item cannot be used until its delay has
            // passed.
            itemSlots[index].PlayRecuperateEffect(items[index].delay);
        }
    }

    public void Reset()
    {
        if (items == null || items.Length == 0)
        {
            return;
        }
        for (int i = 0; i < items.Length; i++)
        {
            var index = i;
            itemSlots[index].Enable(items[index], index);
            itemSlots[index].onItemSlotClickListener = Active;
            itemSlots[index].PlayRecuperateEffect(items[index].delay);
        }
    }

    public void Active(int slot)
    {
        if (slot >= itemSlots.Length)
        {
            return;
        }

        // A slot that is still recharging is disabled, so clicks on it are ignored.
        if (!itemSlots[slot].IsEnable)
        {
            return;
        }

        for (int i = 0; i < itemSlots.Length; i++)
        {
            if (itemSlots[i] != null && itemSlots[i].IsActive && itemSlots[i].IsEnable)
            {
                itemSlots[i].DeActive();
            }
        }

        itemSlots[slot].Active();

        if (playerController != null)
        {
            // The slot's GameObject is passed along with its index.
            playerController.SwitchGrenade(slot, itemSlots[slot].gameObject);
        }
    }

    public void PlayRecuperateEffect(int slot, float time)
    {
        itemSlots[slot].PlayRecuperateEffect(time);
    }
}
