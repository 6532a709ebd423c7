/*
 * A flame bullet that, on each active frame, casts its rotated box collider, deals flame damage to
 * every hit and then hides. The particle's emission rate is read in Awake and set to zero,
 * restored on Active and zeroed again by DeActive, so the flames show from activation until
 * DeActive.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BulletFlameThrower : BaseBullet
{
    [Header("BulletFlameThrower")] public ParticleSystem flameParticle;

    [HideInInspector] public GameObject weaponParent;

    private ParticleSystem.EmissionModule flameEffectParticleEmission;
    private float originFlameEffectRate;

    protected override void Awake()
    {
        base.Awake();
        bulletCollider = gameObject.GetComponent<BoxCollider2D>();
        InitFlameParticle();
    }

    private void InitFlameParticle()
    {
        flameEffectParticleEmission = flameParticle.emission;
        // Reads the constant rate before zeroing it, so Active can restore the rate set up in the
        // editor.
        originFlameEffectRate = flameEffectParticleEmission.rateOverTime.constant;
        SetFlameEffectRate(0f);
    }

    public override void Active()
    {
        base.Active();
        SetFlameEffectRate(originFlameEffectRate);
    }

    public override void Update()
    {
        if (!IsActive)
        {
            return;
        }

        this.CheckCollider();
    }

    protected override void CheckCollider()
    {
        Vector2 castCenter = bulletCollider.bounds.center;
        var angle = gameObject.transform.rotation.eulerAngles.z;
        Vector2 size = CommonHelper.Instance.GetBoxColliderSizeWithScale(bulletCollider, gameObject);
        // Casts at the collider's centre with its transform-scaled size and the object's z
        // rotation, so the box matches the rotated collider. The zero distance makes the cast an
        // overlap test.
        var hits = Physics2D.BoxCastAll(castCenter, size, angle, Vector2.zero, 0, layerMaskCollider.value);

        if (hits.Length > 0)
        {
            CommonHelper.Instance.DoDamageRaycastHits(hits, damage, DamagedByType.Flame);
        }

        HideBullet();
    }

    protected override void HideBullet()
    {
        base.HideBullet();
    }

    public void DeActive()
    {
        SetFlameEffectRate(0);
        HideBullet();
    }

    private void SetFlameEffectRate(float amount)
    {
        // EmissionModule is a handle onto the particle system, so setting the rate on the cached
        // copy changes the live emission.
        flameEffectParticleEmission.rateOverTime = amount;
    }
}
