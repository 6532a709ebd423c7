/*
 * A melee bullet that, on each active frame, damages every collider on the mask that overlaps its
 * box collider and then hides at once, so each activation hits only once. PlayAnimation and
 * StopAnimation switch the animator between its Shooting and Inactive clips, starting each from
 * the beginning.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BulletChainSaw : BaseBullet
{
    private BoxCollider2D chainsawBulletCollider;
    private Animator _animator;

    protected override void Awake()
    {
        base.Awake();
        chainsawBulletCollider = gameObject.GetComponent<BoxCollider2D>();
        _animator = gameObject.GetComponent<Animator>();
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
        var hits = CommonHelper.Instance.GetHitsBoxCollider(chainsawBulletCollider, gameObject, layerMaskCollider);

        if (hits.Length > 0)
        {
            CommonHelper.Instance.DoDamageRaycastHits(hits, damage);
        }

        // Hides even when nothing was hit, ending the activation after this single check.
        HideBullet();
    }

    public void PlayAnimation()
    {
        if (_animator != null)
        {
            _animator.Play("Shooting", -1, 0);
        }
    }

    public void StopAnimation()
    {
        if (_animator != null)
        {
            _animator.Play("Inactive", -1, 0);
        }
    }
}
