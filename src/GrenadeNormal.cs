/*
 * Plain grenade. It sets its type in Awake, explodes when the mover reports the end of its path,
 * and returns to the spawner when hidden.
 */
using UnityEngine;

public class GrenadeNormal : BaseGrenade
{
    protected override void Awake()
    {
        base.Awake();
        grenadeType = ITEM_TYPE.NORMAL_GRENADE;
    }

    protected override void Move()
    {
        mover.OnCompleteMoving = OnCompleteMoving;
        mover.Move();
    }

    private void OnCompleteMoving(Vector2 endPosition)
    {
        DoExplosive();    
    }

    protected override void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
