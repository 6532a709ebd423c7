/*
 * Replaces the curved throw with a linear tween straight to the destination and turns the
 * projectile to face it.
 */
using DG.Tweening;
using UnityEngine;

public class BulletEnemyThrowerStraight : BulletEnemyThrower
{
    protected override void Move()
    {
        MoveToDestination(this.gameObject.transform.position, destination);
    }
    
    private void MoveToDestination(Vector2 from, Vector2 to)
    {
        // Here speed is a rate: the duration is the helper's distance divided by speed, so a
        // distance of 10 at speed 5 gives a 2-second tween.
        var duration = HA_SpaceHelper.Instance.GetDistanceMahattan(from, to) / this.speed;
        gameObject.transform.DOMove(to, duration).SetEase(Ease.Linear).OnComplete(() => { OnCompleteMoving(); });
        HA_RotateHelper.Instance.LookAtDestination(gameObject, to);
    }
}
