/*
 * Fires one BulletSawBlade per shot and marks it as a blade that creates child blades.
 */
using UnityEngine;

public class Weapon_SawBlade : BaseWeapon
{
    [Header("Blade Gun Bullets Configs")]
    public float totalBladeGunChildCreated = 3;

    protected override void Handle_Firing()
    {
        base.Handle_Firing();
        SpawnBullet();
    }

    void SpawnBullet()
    {
        GameObject bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        // Always uses index 0, so any further fire positions are ignored.
        Transform fireTransform = firePositions[0];

        bullet.transform.position = fireTransform.position;
        bullet.transform.rotation = fireTransform.rotation;

        BulletSawBlade bulletScript = bullet.GetComponent<BulletSawBlade>();
        // Rounds the float setting to the nearest whole count, so 3.6 gives 4 child blades.
        bulletScript.totalChildCreate = Mathf.RoundToInt(totalBladeGunChildCreated);
        bulletScript.IsCreateChildBlade = true;
        bulletScript.SetMoveDirection(fireTransform.up);
        bulletScript.SetAttributes(damage, speedBullet
            , shootThroughMax, criticalMulti, criticalChance, layerMaskCollider);
        bulletScript.Active();
    }
}
