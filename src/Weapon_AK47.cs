/*
 * Fires one BulletCritical per shot from a randomly chosen fire position, moving it along that
 * position's up axis and passing it the weapon's damage, speed, critical and collision settings.
 */
using UnityEngine;

public class Weapon_AK47 : BaseWeapon
{
    protected override void Handle_Firing()
    {
        base.Handle_Firing();
        SpawnBullet();
    }

    void SpawnBullet()
    {
        GameObject bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length-1 can be picked.
        Transform fireTransform = firePositions[Random.Range(0, firePositions.Length)];

        bullet.transform.position = fireTransform.position;
        bullet.transform.rotation = fireTransform.rotation;

        BulletCritical bulletScript = bullet.GetComponent<BulletCritical>();
        bulletScript.SetMoveDirection(fireTransform.up);
        bulletScript.SetAttributes(damage, speedBullet
            , shootThroughMax, criticalMulti, criticalChance, layerMaskCollider);
        bulletScript.Active();
    }
}
