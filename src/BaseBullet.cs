/*
 * Holds a bullet's damage, speed, pierce and critical settings and decides what happens when it
 * touches something. CheckCollider box-casts the bullet's own collider shape where it stands and
 * hands the first hit to OnHitCollider. A hit on the outline-wall layer hides the bullet, a hit on
 * the layer named "Wall" spawns an impact and hides it, and any other hit goes to
 * OnHitDamageableCollider. That method damages each collider at most once, tracked by instance id
 * in enemyHitedIds, and hides the bullet once its pierce count is used up. OnEnable clears that
 * list and the counter, so a pooled bullet starts fresh each time it is re-enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseBullet : AbstractFSMBehaviour
{
    [Header("Base Attributes")]
    public float damage = 0f;
    [Header("Through shoots")]
    public int shootThroughMax = 1; //Bullet with through shoot

    public float speed;

    [Header("Critical shoots")]
    public float criticalMulti;//damage x criticalMuti

    public float criticalChance;

    [Header("Collider Check")]
    public GameObject impactPrefab;

    public LayerMask layerMaskCollider; //Wall, zombie 

    [UnityEditorHelper.Layer]
    public int outLineWallLayer;

    public bool IsActive = false;

    /// <summary>
    /// Must be assigned before CheckCollider runs, since its bounds give the centre of the cast.
    /// </summary>
    protected BoxCollider2D bulletCollider;

    protected float shootThroughTimer = 0f;
    protected int shootsThroughed = 0;

    protected List<int> enemyHitedIds = new List<int>();

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
        enemyHitedIds.Clear();
        // Starting at 1 means the bullet hides after damaging shootThroughMax colliders. With
        // shootThroughMax 2, the first hit makes this 2, which is not above 2, and the second hit
        // makes it 3, which hides the bullet.
        this.shootsThroughed = 1;
    }

    public virtual void Active()
    {
        IsActive = true;
    }

    public virtual void SetAttributes(float damage, float speed, int shootThroughMax, float criticalMulti, float criticalChance, LayerMask layerMaskCollider)
    {
        this.damage = damage;
        this.speed = speed;
        this.shootThroughMax = shootThroughMax;

        this.criticalMulti = criticalMulti;
        this.criticalChance = criticalChance;

        //Collider Check
        this.layerMaskCollider = layerMaskCollider;
    }

    public override void Update()
    {
        base.Update();
    }

    protected virtual void Move()
    {
    }

    /// <summary>
    /// Not checking scale parent
    /// </summary>
    protected virtual void CheckCollider()
    {
        Vector2 point = bulletCollider.bounds.center;
        float angle = base.gameObject.transform.rotation.eulerAngles.z;

        Vector2 size = CommonHelper.Instance.GetBoxColliderSizeWithScale(bulletCollider, base.gameObject);

        // A zero direction and zero distance turn the cast into an overlap test of the rotated box
        // at its current spot. Only one hit is returned, even if several colliders overlap.
        RaycastHit2D hit = Physics2D.BoxCast(point, size, angle, Vector2.zero, 0f, layerMaskCollider.value);

        if (hit)
        {
            OnHitCollider(hit);
        }
    }

    protected virtual void OnHitCollider(RaycastHit2D hit)
    {
        if (hit.collider.gameObject.layer == outLineWallLayer)
        {
            HideBullet();

            return;
        }

        int wall_layer = LayerMask.NameToLayer("Wall");
        if (hit.collider.gameObject.layer == wall_layer)
        {
            SpawnImpactEffect(hit.point);

            HideBullet();
        }
        else
        {
            OnHitDamageableCollider(hit);
        }
    }

    protected virtual void OnHitDamageableCollider(RaycastHit2D hit)
    {
        int instanceId = hit.collider.GetInstanceID();

        if (enemyHitedIds.Contains(instanceId)) //checked raycasthit id same last raycasthit id
        {
            return;
        }
        else
        {
            enemyHitedIds.Add(instanceId);
        }

        CommonHelper.Instance.DoDamageRaycastHit(hit, damage);
        shootsThroughed++;

        if (shootsThroughed > shootThroughMax)
        {
            HideBullet();
        }
    }

    protected virtual void HideBullet()
    {
        IsActive = false;
    }

    protected virtual void SpawnImpactEffect(Vector2 position)
    {
        if (impactPrefab == null)
        {
            return;
        }

        GameObject effect = SpawnerManager.Instance.Instantiate(impactPrefab);

        effect.transform.position = position;
    }
}
