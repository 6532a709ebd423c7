/*
 * Runs a chainsaw weapon that keeps a single bullet object parented to the weapon and reuses it
 * instead of spawning one per shot. Entering the active state starts the shooting and bullet
 * animations. Each firing tick reactivates that bullet and plays a looping sound keyed to this
 * object's instance ID. Leaving the active state, or deactivating, stops the loop and returns the
 * animator to its Inactive state.
 */
using UnityEngine;

public class Weapon_ChainSaw : BaseWeapon
{
    BulletChainSaw bulletChainSaw;

    public override void InitStates()
    {
        base.InitStates();
        // Hooks cleanup onto the base active state's exit so that sound and animations stop
        // whenever that state is left.
        stateActive.OnExitState = OnExitActiveState;
    }

    void OnExitActiveState()
    {
        DisableAudioSource();
        StopShootingAnimation();
        bulletChainSaw.StopAnimation();
    }

    protected override void OnEnter_Active()
    {
        PlayShootingAnimation();

        if (bulletChainSaw == null)
            SpawnChainsawBullet();

        bulletChainSaw.PlayAnimation();
    }

    /// <summary>
    /// Does not call base.Handle_Firing, so whatever the base does on each shot is not run for this
    /// weapon.
    /// </summary>
    protected override void Handle_Firing()
    {
        AttackWithChainSaw();
        PlaySoundShoot();
    }
    protected override void PlayShootingAnimation()
    {
        animator.enabled = true;
        base.PlayShootingAnimation();
    }


    protected override void PlaySoundShoot()
    {
        SingletonBehaviour<SoundManager>.Instance.PlayLoopSound(soundShoot, gameObject.GetInstanceID(), volumeScale);
    }

    void AttackWithChainSaw()
    {
        // On the first tick the bullet is only spawned, and SpawnChainsawBullet activates it
        // itself.
        if (bulletChainSaw == null)
        {
            SpawnChainsawBullet();
            return;
        }
        else
        {
            bulletChainSaw.Active();
        }
    }

    public override void DeActive()
    {
        base.DeActive();
        DisableAudioSource();
        StopShootingAnimation();
        if (bulletChainSaw != null)
        {
            bulletChainSaw.StopAnimation();
        }
    }

    void StopShootingAnimation()
    {
        // Layer -1 and normalized time 0 restart the Inactive state from its beginning.
        animator.Play("Inactive", -1, 0);
    }

    void DisableAudioSource()
    {
        SingletonBehaviour<SoundManager>.Instance.StopLoopSound(gameObject.GetInstanceID());
    }

    void SpawnChainsawBullet()
    {
        GameObject bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        // Parenting keeps the saw attached to the weapon as the weapon moves.
        bullet.transform.parent = gameObject.transform;
        Transform fireTransform = firePositions[Random.Range(0, firePositions.Length)];

        bullet.transform.position = fireTransform.position;
        bullet.transform.rotation = fireTransform.rotation;
        //*** set attributes ***
        bulletChainSaw = bullet.GetComponent<BulletChainSaw>();
        bulletChainSaw.SetAttributes(damage, speedBullet
            , shootThroughMax, criticalMulti, criticalChance, layerMaskCollider);

        bulletChainSaw.Active();
    }
}
