/*
 * Ice grenade. Once the mover finishes its path it explodes, and the hits go to the helper, which
 * freezes enemies for affectDuration. When hidden it returns to the spawner.
 */
using UnityEngine;

public class GrenadeFreeze : BaseGrenade
{
    protected override void Awake()
    {
        base.Awake();
        grenadeType = ITEM_TYPE.ICE_GRENADE;
    }

    protected override void Move()
    {
        // The callback is set before Move starts, so reaching the end of the path triggers the
        // explosion.
        mover.OnCompleteMoving = OnCompleteMoving;
        mover.Move();
    }

    private void OnCompleteMoving(Vector2 endPosition)
    {
        DoExplosive();
    }

    protected override void HandleHits(RaycastHit2D[] hits)
    {
        CommonHelper.Instance.FreezeEnemys(hits, affectDuration);
    }

    protected override void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
