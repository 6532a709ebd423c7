/*
 * Static helpers that turn game happenings into event objects and hand them to
 * EventManager.Instance.TriggerEvent. These cover enemy spawn and death, weapon switch and reload,
 * volume changes, boss health, grenade charge, and menus and dialogs. Each call builds a fresh
 * event object carrying only the values passed in, so the helpers keep no state and can be called
 * in any order.
 */
using UnityEngine;

public class GlobalEventsTrigger
{
    /// <summary>
    /// Spawn and death events carry the BaseEnemy reference itself, so listeners receive the live
    /// enemy object.
    /// </summary>
    public static void OnZombieSpawnTrigger(BaseEnemy zombie)
    {
        EnemySpawn eSpawn = new EnemySpawn
        {
            enemy = zombie
        };
        EventManager.Instance.TriggerEvent(eSpawn);
    }
     public static void OnZombieDeadTrigger(BaseEnemy zombie)
    {
        Event_EnemyDead eEDead = new Event_EnemyDead
        {
            deadEnemy = zombie
        };
        EventManager.Instance.TriggerEvent(eEDead);
    }
    public static void OnSwitchGunTrigger(BaseWeapon newWeapon)
    {
        Event_WeaponSwitching switchingEvent = new Event_WeaponSwitching { weapon = newWeapon };
        EventManager.Instance.TriggerEvent(switchingEvent);
    }
    public static void OnWeaponReloadedTrigger(BaseWeapon w)
    {
        Event_WeaponReloaded reloadedEvent = new Event_WeaponReloaded { weapon = w };
        EventManager.Instance.TriggerEvent(reloadedEvent);
    }
    /// <summary>
    /// Sound and music volume changes go out as two distinct event types, OnSoundVolumeChange and
    /// OnMusicVolumeChange, each carrying the new volume.
    /// </summary>
    public static void OnSoundVolumeChangedTrigger(float currentVolume)
    {
        OnSoundVolumeChange eventS = new OnSoundVolumeChange();
        eventS.currentVolume = currentVolume;
        EventManager.Instance.TriggerEvent(eventS);
    }
    public static void OnMusicVolumeChangedTrigger(float currentVolume)
    {
        OnMusicVolumeChange eventMC = new OnMusicVolumeChange();
        eventMC.currentVolume = currentVolume;
        EventManager.Instance.TriggerEvent(eventMC);
    }
    public static void TriggerEventBossHealthChange(float maxHealth, float currentHealth)
    {
        // The event carries both maximum and current health, with the current value stored in the
        // field spelled currentHeath.
        OnBossHealthChange eventBH = new OnBossHealthChange { maxHealth = maxHealth , currentHeath = currentHealth };
        EventManager.Instance.TriggerEvent(eventBH);
    }
    public static void TriggerEventGrenadeFullCharged(InGameItemSlot itemSlot)
    {
        OnGrenadeFullCharged itemSlotCharged = new OnGrenadeFullCharged { itemSlot = itemSlot };
        EventManager.Instance.TriggerEvent(itemSlotCharged);
    }
    public static void TriggerOnMenuOpened(Menu menuOpened)
    {
        Event_MenuOpened eventMO = new Event_MenuOpened { menu = menuOpened };
        EventManager.Instance.TriggerEvent(eventMO);
    }
    public static void TriggerDialogOpened(Dialog dialogOpened)
    {
        Event_DialogOpened edia = new Event_DialogOpened { dialog = dialogOpened };
        EventManager.Instance.TriggerEvent(edia);
    }
}
