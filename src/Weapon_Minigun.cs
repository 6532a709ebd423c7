/*
 * Fires one StraightBullet per shot, cycling through the fire positions in order rather than at
 * random, and spawns a muzzle flash with each shot; the animator is switched on while shooting and
 * switched off on deactivation.
 */
using UnityEngine;

public class Weapon_Minigun : BaseWeapon
{
    int lastShootPositionIndex;

    protected override void Handle_Firing()
    {
        base.Handle_Firing();
        SpawnBullet();
        SpawnMuzzleFlash();
    }

    protected override void PlayShootingAnimation()
    {
        animator.enabled = true;
        base.PlayShootingAnimation();
    }

    void SpawnBullet()
    {
        GameObject bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);

        int shootIndex = GetShootPositionIndex();
        Transform fireTransform = firePositions[shootIndex];

        bullet.transform.position = fireTransform.position;
        bullet.transform.rotation = fireTransform.rotation;
        StraightBullet bulletScript = bullet.GetComponent<StraightBullet>();
        bulletScript.SetMoveDirection(fireTransform.up);
        bulletScript.SetAttributes(damage, speedBullet
            , shootThroughMax, criticalMulti, criticalChance, layerMaskCollider);
        bulletScript.Active();
    }

    int GetShootPositionIndex()
    {
        // The index starts at 0, so with three fire positions the first shot uses index 1, then 2,
        // 0, 1 and so on; with a single position it always wraps to 0.
        int shootIndex = lastShootPositionIndex + 1;
        if (shootIndex >= firePositions.Length)
            shootIndex = 0;
        lastShootPositionIndex = shootIndex;
        return shootIndex;
    }

    public override void DeActive()
    {
        base.DeActive();
        StopShootingAnimation();

    }

    void StopShootingAnimation()
    {
        animator.enabled = false;
    }
}
