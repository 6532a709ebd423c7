/*
 * Fires one BulletBazooka per shot from a randomly chosen fire position, moving it along that
 * position's up axis and passing it the weapon's damage, speed, critical and collision settings.
 */
using UnityEngine;

public class Weapon_Rocket : BaseWeapon
{
    protected override void Handle_Firing()
    {
        base.Handle_Firing();
        SpawnBullet();
    }

    void SpawnBullet()
    {
        GameObject bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        Transform fireTransform = firePositions[Random.Range(0, firePositions.Length)];

        bullet.transform.position = fireTransform.position;
        bullet.transform.rotation = fireTransform.rotation;

        // The bullet prefab needs a BulletBazooka component, or GetComponent returns null here.
        BulletBazooka bulletScript = bullet.GetComponent<BulletBazooka>();
        bulletScript.SetMoveDirection(fireTransform.up);
        bulletScript.SetAttributes(damage, speedBullet
            , shootThroughMax, criticalMulti, criticalChance, layerMaskCollider);
        bulletScript.Active();
    }
}
