/*
 * Keeps one per-weapon ammo display visible and feeds it from the weapon switching, attack and
 * reload events. On a switch it hides the previous display, picks a new one by weapon type, shows
 * it and refreshes it from the weapon's clip state. Rocket and saw-blade weapons are shown as a
 * raw count of rounds in the clip. Other weapons get the fraction of the clip still loaded, and
 * every type except M4A1 also receives RestClip.
 */
using UnityEngine;

public class AmmunitionBeltBar : MonoBehaviour
{
    public AmmoUIProgress m4A1AmmoClipBar;
    public AmmoUIProgress ak47AmmoClipBar;
    public AmmoUIProgress shotgunClipBar;
    public AmmoUIProgress bladeGunClipBar;
    public AmmoUIProgress rocketClipBar;
    public AmmoUIProgress chainSawClipBar;
    public AmmoUIProgress flameGunClipBar;
    public AmmoUIProgress miniGunClipBar;

    /// <summary>
    /// Set only by OnWeaponSwitching. Every ShowProgress call goes to whichever display it holds.
    /// </summary>
    protected AmmoUIProgress activeClipBar;

    void Awake()
    {
        EventManager.Instance.AddListener<Event_WeaponSwitching>(OnWeaponSwitching);
        EventManager.Instance.AddListener<OnWeaponAttack>(OnWeaponAttacked);
        EventManager.Instance.AddListener<Event_WeaponReloaded>(OnWeaponReloaded);
    }

    private void OnWeaponReloaded(Event_WeaponReloaded eventParam)
    {
        BaseWeapon weapon = eventParam.weapon;
        // For count-based weapons a reload shows the full clip size as the count.
        if ((weapon is Weapon_Rocket) || (weapon is Weapon_SawBlade))
        {
            ShowProgress(weapon.ammoInClip);
        }
        else if (weapon is Weapon_M4A1)
        {
            // An M4A1 reload shows a full bar, with no clip count.
            ShowProgress(1);
        }
        else
        {
            // Other weapons show a full bar plus the number of clips left.
            ShowProgress(1, weapon.RestClip);
        }
    }


    private void UpdateProgress(BaseWeapon weapon)
    {
        float progress = 0;
        if ((weapon is Weapon_Rocket) || (weapon is Weapon_SawBlade))
        {
            progress = weapon.currentAmmoInClip;
            ShowProgress(progress);
            return;
        }
        // Fraction of the clip still loaded: 12 of 30 rounds gives 0.4.
        progress = (float)weapon.currentAmmoInClip / weapon.ammoInClip;
        if (weapon is Weapon_M4A1)
        {
            ShowProgress(progress);
            return;
        }
        ShowProgress(progress, weapon.RestClip);
    }

    private void OnWeaponAttacked(OnWeaponAttack eventParam)
    {
        BaseWeapon weapon = eventParam.weapon;
        UpdateProgress(weapon);
    }

    private void OnWeaponSwitching(Event_WeaponSwitching eventParam)
    {
        // The old display is hidden before the new one is chosen, so only one display is visible
        // at a time.
        if (activeClipBar != null)
        {
            activeClipBar.gameObject.SetActive(false);
        }
        BaseWeapon weapon = eventParam.weapon;
        if (weapon is Weapon_M4A1)
        {
            activeClipBar = m4A1AmmoClipBar;
        }
        else if (weapon is Weapon_AK47)
        {
            activeClipBar = ak47AmmoClipBar;
        }
        else if (weapon is Weapon_Minigun)
        {
            activeClipBar = miniGunClipBar;
        }
        else if (weapon is Weapon_Rocket)
        {
            activeClipBar = rocketClipBar;
        }
        else if (weapon is Weapon_FlameThrower)
        {
            activeClipBar = flameGunClipBar;
        }
        else if (weapon is Weapon_ChainSaw)
        {
            activeClipBar = chainSawClipBar;
        }
        else if (weapon is Weapon_SawBlade)
        {
            activeClipBar = bladeGunClipBar;
        }
        else if (weapon is Weapon_ShootGun)
        {
            activeClipBar = shotgunClipBar;
        }

        // A weapon type that matches no branch leaves activeClipBar at its previous value, so that
        // display is shown again.
        if (activeClipBar == null)
        {
            return;
        }

        if (!activeClipBar.gameObject.activeInHierarchy)
        {
            activeClipBar.gameObject.SetActive(true);
        }

        UpdateProgress(weapon);
    }

    private void ShowProgress(float progress, int ammo)
    {
        // A text display only takes the single value, so the clip count is dropped for it.
        if (activeClipBar is AmmoTextProgress)
        {
            ShowProgress(progress);
            return;
        }
        activeClipBar.ShowProgress(progress, ammo);
    }

    private void ShowProgress(float progress)
    {
        activeClipBar.ShowProgress(progress);
    }

    /// <summary>
    /// Called from outside during a reload. Count-based weapons show nothing until OnWeaponReloaded
    /// sets their count.
    /// </summary>
    public void ShowReloadingProgress(BaseWeapon weapon, float progress, int ammo)
    {
        if ((weapon is Weapon_Rocket) || (weapon is Weapon_SawBlade))
        {
            return;
        }
        if (weapon is Weapon_M4A1)
        {
            ShowProgress(progress);
            return;
        }
        ShowProgress(progress, ammo);

    }
}
