/*
 * Fires a spread shot: each shot builds one center pellet plus a left and a right pellet for every
 * step up to coupleBulletsMax, reorders them, and spawns them from the first fire position with a
 * tiny random delay between pellets. Left and right directions come from rotating a helper
 * transform and reading its up axis. On enable, the range collider is moved out to limitRange
 * along its local y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon_ShootGun : BaseWeapon
{
    /// <summary>
    /// Scratch transform whose rotation is overwritten during the spread calculation only to read
    /// back a rotated up vector.
    /// </summary>
    public Transform tranformForCalculate;

    [Header("Range")]
    public Transform boundRangeCollider;

    [Header("Weapon_ShootGun")]
    public int coupleBulletsMax = 1;
    public float angleSpread = 15;
    public float limitRange = 2.5f;

    List<DataBulletSpread> dataBulletSpread = new List<DataBulletSpread>();

    protected void OnEnable()
    {
        SetBoundRange();
    }

    void SetBoundRange()
    {
        if (boundRangeCollider == null)
        {
            Debug.LogError(
                "Shotgun : Please add collider range for this weapons");
            return;
        }
        Vector2 currentPosition = boundRangeCollider.localPosition;
        currentPosition.y = limitRange;
        boundRangeCollider.localPosition = currentPosition;
    }

    protected override void Handle_Firing()
    {
        base.Handle_Firing();
        CalculateSpreadPositions();
        StartCoroutine(SpawnBullets());
    }

    IEnumerator SpawnBullets()
    {
        // Reads the field on each iteration and waits 0 to 0.01 seconds of scaled game time
        // between pellets.
        for (int i = 0; i < dataBulletSpread.Count; i++)
        {
            SpawnBullet(dataBulletSpread[i]);
            yield return new WaitForSeconds(Random.Range(0f, 0.01f));
        }
    }

    void SpawnBullet(DataBulletSpread dataBulletSpread)
    {
        GameObject bullet = SpawnerManager.Instance.Instantiate(bulletPrefab);
        bullet.transform.position = firePositions[0].position;
        bullet.transform.eulerAngles = dataBulletSpread.eulerAngles;

        BulletShootGun bulletScript = bullet.GetComponent<BulletShootGun>();
        bulletScript.SetMoveDirection(dataBulletSpread.direction);
        bulletScript.SetAttributes(damage, speedBullet
            , shootThroughMax, criticalMulti, criticalChance, layerMaskCollider);
        bulletScript.Active();
    }

    void CalculateSpreadPositions()
    {
        dataBulletSpread = new List<DataBulletSpread>();
        //*** add center ***
        DataBulletSpread centerDataBulletSpread =
            new DataBulletSpread(firePositions[0].transform.eulerAngles
            , firePositions[0].transform.up.normalized);
        dataBulletSpread.Add(centerDataBulletSpread);

        Vector3 localEulerAngles = firePositions[0].transform.eulerAngles;
        //*** add left & right ***
        for (int i = coupleBulletsMax; i >= 1; i--)
        {
            //*** left ***
            Vector3 eulerAngles = localEulerAngles;
            Vector2 directionMoving = Vector2.zero;
            eulerAngles.z += angleSpread * i;
            tranformForCalculate.transform.eulerAngles = eulerAngles;
            directionMoving = tranformForCalculate.transform.up.normalized;

            DataBulletSpread leftDataBulletSpread =
                new DataBulletSpread(eulerAngles, directionMoving);
            dataBulletSpread.Add(leftDataBulletSpread);

            //*** right ***
            eulerAngles = localEulerAngles;
            eulerAngles.z -= angleSpread * i;
            tranformForCalculate.transform.eulerAngles = eulerAngles;
            directionMoving = tranformForCalculate.transform.up.normalized;

            DataBulletSpread rightDataBulletSpread =
                new DataBulletSpread(eulerAngles, directionMoving);
            dataBulletSpread.Add(rightDataBulletSpread);
        }

        // Reorders the pellets before SpawnBullets walks them in list order.
        dataBulletSpread.Shuffle();
    }
}
