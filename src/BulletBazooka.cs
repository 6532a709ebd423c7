/*
 * A rocket bullet that moves in a straight line each frame while active and explodes on contact.
 * Hitting the outline-wall layer only removes it. Any other hit collects the colliders inside the
 * explosion circle collider, deals flame damage and knockback, spawns the explosion and plays its
 * sound, then hides the bullet. A smoke-trail particle is attached as a child on Active and
 * detached when the bullet is hidden.
 */
using UnityEngine;

public class BulletBazooka : BaseBullet
{
    [Header("BulletBazooka")] public GameObject expPrefab;
    public float expRadius = 3f;

    [Header("Collider Exp")] public CircleCollider2D colliderExp;
    public LayerMask layerExplosionCheck;

    [Header("Sounds")] public AudioClipExtend soundEplosion;
    
    [Header("Effects")] 
    public GameObject particleSmokeTrail;
    
    private GameObject smokeTrail;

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

        // Collisions are checked before the move, so a hit found this frame stops the bullet where
        // it is.
        this.CheckCollider();
        this.Move();
    }

    public virtual void SetMoveDirection(Vector2 direction)
    {
        this.moveDirection = direction;
    }

    protected override void Move()
    {
        // Distance per frame is direction times speed times frame time; for example, (1,0) at
        // speed 10 over 0.02 s moves 0.2 units. World space keeps the bullet's rotation from
        // bending the path.
        var moveStep = this.moveDirection * this.speed * Time.deltaTime;
        gameObject.transform.Translate(moveStep, Space.World);
    }

    protected override void HideBullet()
    {
        base.HideBullet();
        // Unparents the trail before the bullet goes back to the spawner, so the trail is not
        // carried along with it.
        smokeTrail.transform.SetParent(null);
        SpawnerManager.Instance.Destroy(this.gameObject);
    }

    protected override void OnHitCollider(RaycastHit2D hit)
    {
        // Outline walls remove the rocket without an explosion, so no damage is dealt at the arena
        // edge.
        if (hit.collider.gameObject.layer == outLineWallLayer)
        {
            HideBullet();
        }
        else
        {
            DoExplosive();
        }
    }

    #region Explosive handling

    protected virtual void DoExplosive()
    {
        var hits = CommonHelper.Instance.GetHitsCircleCollider(colliderExp, gameObject, layerExplosionCheck);

        if (hits.Length > 0)
        {
            HandleHits(hits);
        }

        SpawnExp();
        PlaySoundExp();
        HideBullet();
    }

    protected virtual void HandleHits(RaycastHit2D[] hits)
    {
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
    
    public override void Active()
    {
        base.Active();
        SpawnSmokeTrail();
    }

    private void SpawnSmokeTrail()
    {
        smokeTrail = SpawnerManager.Instance.Instantiate(particleSmokeTrail);
        smokeTrail.transform.parent = gameObject.transform;
        smokeTrail.transform.localPosition = Vector3.zero;
    }
}
