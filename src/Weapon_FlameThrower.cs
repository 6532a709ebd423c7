/*
 * Runs a flamethrower that spawns one flame bullet parented to the weapon on its first firing tick
 * and reactivates that same bullet on later ticks. The bullet is given this weapon as
 * weaponParent, along with the weapon's attributes. Leaving the active state, or deactivating the
 * weapon, turns the flame bullet off and stops the looping sound, which is keyed by this object's
 * instance ID.
 */
using UnityEngine;

public class Weapon_FlameThrower : BaseWeapon
{
    BulletFlameThrower bulletFlameThrower;

    public override void InitStates()
    {
        base.InitStates();
        stateActive.OnExitState = OnExitActiveState;
    }
    void OnExitActiveState()
    {
        // The bullet may not exist yet if the state is left before the first firing tick.
        if (bulletFlameThrower != null)
        {
            bulletFlameThrower.DeActive();
        }
        DisableAudioSource();
    }

    protected override void Handle_Firing()
    {
        base.Handle_Firing();
        Attack();
    }


    /// <summary>
    /// Plays the shoot sound as a loop keyed by this object's instance ID, the same key
    /// DisableAudioSource stops.
    /// </summary>
    protected override void PlaySoundShoot()
    {
        SingletonBehaviour<SoundManager>.Instance.PlayLoopSound(soundShoot, gameObject.GetInstanceID(), volumeScale);
    }

    void Attack()
    {
        if (bulletFlameThrower == null)
        {
            SpawnFlameBullet();
            return;
        }
        else
        {
            bulletFlameThrower.Active();
        }
    }

    public override void DeActive()
    {
        base.DeActive();
        if (bulletFlameThrower != null)
        {
            bulletFlameThrower.DeActive();
        }
        DisableAudioSource();

    }

    void DisableAudioSource()
    {
        SingletonBehaviour<SoundManager>.Instance.StopLoopSound(gameObject.GetInstanceID());
    }

    void SpawnFlameBullet()
    {
        GameObject bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        bullet.transform.parent = gameObject.transform;
        Transform fireTransform = firePositions[Random.Range(0, firePositions.Length)];

        bullet.transform.position = fireTransform.position;
        bullet.transform.rotation = fireTransform.rotation;
        //*** set attributes ***
        bulletFlameThrower = bullet.GetComponent<BulletFlameThrower>();
        bulletFlameThrower.weaponParent = gameObject;
        bulletFlameThrower.SetAttributes(damage, speedBullet
            , shootThroughMax, criticalMulti, criticalChance, layerMaskCollider);

        bulletFlameThrower.Active();
    }
}
