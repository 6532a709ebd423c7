/*
 * A piercing bullet that moves in a straight line while active. Each collider is damaged at most
 * once, and each hit may be a critical hit that multiplies the damage and spawns an effect above
 * the target. The bullet is removed once it has passed through more than shootThroughMax targets.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BulletCritical : BaseBullet
{
    [Header("Bullet critical")] public GameObject criticalEffectPrefab;

    protected Vector2 moveDirection;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected virtual void Init()
    {
        this.bulletCollider = gameObject.GetComponent<BoxCollider2D>();
    }

    public override void Update()
    {
        if (!IsActive)
        {
            return;
        }

        this.CheckCollider();
        this.Move();
    }

    public virtual void SetMoveDirection(Vector2 direction)
    {
        this.moveDirection = direction;
    }

    protected override void Move()
    {
        var moveStep = this.moveDirection * this.speed * Time.deltaTime;
        gameObject.transform.Translate(moveStep, Space.World);
    }

    protected override void HideBullet()
    {
        base.HideBullet();
        SpawnerManager.Instance.Destroy(this.gameObject);
    }

    #region Critical handling

    protected override void OnHitDamageableCollider(RaycastHit2D hit)
    {
        // Instance IDs of colliders already hit stop one target from being damaged again while the
        // bullet overlaps it over several frames.
        if (enemyHitedIds.Contains(hit.collider.GetInstanceID()))
        {
            return;
        }

        this.enemyHitedIds.Add(hit.collider.GetInstanceID());

        var damageDone = damage;

        if (IsCriticalHit())
        {
            CreateEffectCritical(hit);
            damageDone *= criticalMulti;
        }

        CommonHelper.Instance.DoDamageRaycastHit(hit, damageDone);
        CommonHelper.Instance.DoKnockBackRaycastHit(hit, 0.1f);
        shootsThroughed++;

        // The counter must exceed the maximum, so with shootThroughMax 2 the bullet hides on its
        // third hit.
        if (shootsThroughed > shootThroughMax)
        {
            HideBullet();
        }
    }

    private bool IsCriticalHit()
    {
        // The int overload returns 0 to 99, so a criticalChance of 25 is true for values 0 to 24,
        // which is a 25 percent chance.
        var chanceCheck = Random.Range(0, 100);

        if (chanceCheck < criticalChance)
        {
            return true;
        }

        return false;
    }

    private void CreateEffectCritical(RaycastHit2D hit)
    {
        // The effect is placed at the horizontal centre and top edge of the hit collider's bounds.
        var criticalEffectPosition = new Vector2(hit.collider.bounds.center.x, hit.collider.bounds.max.y);
        var e = SpawnerManager.Instance.Instantiate(criticalEffectPrefab);
        e.transform.position = criticalEffectPosition;
    }

    #endregion
}
