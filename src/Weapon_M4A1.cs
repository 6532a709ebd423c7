/*
 * Fires one StraightBullet per shot from a random fire position, and sets ammo to ten clips' worth
 * at start and after every reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon_M4A1 : BaseWeapon {
	public override void Start(){
		base.Start();
		currentAmmo = 10 * ammoInClip;
	}
	protected override IEnumerator Reload()
    {
        yield return base.Reload();
        // Runs after the base reload finishes and replaces whatever currentAmmo it left, so an
        // ammoInClip of 30 gives 300 rounds.
        currentAmmo = 10 * ammoInClip;
    }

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

        StraightBullet bulletScript = bullet.GetComponent<StraightBullet>();
        bulletScript.SetMoveDirection(fireTransform.up);
        bulletScript.SetAttributes(damage, speedBullet
            ,shootThroughMax, criticalMulti, criticalChance, layerMaskCollider);
        bulletScript.Active();
    }

}
