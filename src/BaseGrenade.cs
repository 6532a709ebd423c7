/*
 * Holds a thrown grenade's stats and performs its explosion. Active starts the attached mover and
 * restarts the throwing animation. DoExplosive finds the colliders on the chosen layers within
 * radius of the offset centre and applies flame damage and knockback to them. It then spawns the
 * explosion prefab, plays the explosion sound and calls Hide, which is empty here and can be
 * overridden.
 */
using UnityEngine;

public class BaseGrenade : MonoBehaviour
{
    [Header("Base Attritudes")] public string title;
    public GameObject expPrefab;
    public float damage;
    public float radius;
    public float speed;
    public float delay;
    [ReadOnly] public ITEM_TYPE grenadeType;

    [Header("Other Attritudes")] public float affectDuration;
    public float affectRate;

    [Header("Collider Check")] public bool IsDrawGizmos;
    public LayerMask layerMaskCollider;
    public Vector2 colliderOffset;
    public DisplaySprites displaySprites;

    [Header("Sounds")] public AudioClipExtend soundEplosion;

    protected AbstractGrenadeMover mover;
    protected Animator animator;

    /// <summary>
    /// The mover speed is copied from the speed field here, and again when SetAttributes sets a
    /// new speed.
    /// </summary>
    protected virtual void Awake()
    {
        CacheData();
        animator = gameObject.GetComponent<Animator>();
    }

    protected void CacheData()
    {
        this.mover = gameObject.GetComponent<AbstractGrenadeMover>();
        this.mover.speed = this.speed;
    }

    public virtual void Active()
    {
        Move();
    }

    public virtual void SetAttributes(float damage, float speed, float radius)
    {
        this.damage = damage;
        this.speed = speed;
        this.radius = radius;
        CacheData();
    }

    protected virtual void Move()
    {
        this.mover.Move();
        PlayThrowingAnimation();
    }

    protected virtual void PlayThrowingAnimation()
    {
        // Layer -1 with normalized time 0 restarts the Throwing clip from its first frame even if
        // it is already playing.
        animator.Play("Throwing", -1, 0);
    }

    #region Explosive handling

    protected virtual void DoExplosive()
    {
        // The cast centre is the object's position shifted by colliderOffset. Gizmo drawing is not
        // involved in this.
        Vector2 center = gameObject.transform.position + (Vector3) colliderOffset;
        // A zero direction and zero distance turn the circle cast into an overlap test at the
        // centre, returning every collider on the mask within radius.
        var hits = Physics2D.CircleCastAll(center, this.radius, Vector2.zero, 0, layerMaskCollider.value);

        if (hits.Length > 0)
        {
            HandleHits(hits);
        }

        SpawnExp();
        PlaySoundExp();
        Hide();
    }

    protected virtual void HandleHits(RaycastHit2D[] hits)
    {
        // Damage is tagged as Flame, so enemies killed by it pick their flame death effect. Every
        // hit enemy is also knocked back with force 0.5.
        CommonHelper.Instance.DoDamageRaycastHits(hits, damage, DamagedByType.Flame);
        CommonHelper.Instance.DoKnockBackRaycastHits(hits, 0.5f, gameObject.transform);
    }

    protected virtual void SpawnExp()
    {
        var exp = SpawnerManager.Instance.Instantiate(this.expPrefab);
        exp.transform.position = this.gameObject.transform.position;
    }

    protected virtual void PlaySoundExp()
    {
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundEplosion.clip, soundEplosion.volumeScale);
    }

    #endregion

    protected virtual void Hide()
    {
    }

    protected void OnDrawGizmos()
    {
    }

    protected void DrawDebugColliderSize()
    {
    }
}
