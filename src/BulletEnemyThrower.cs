/*
 * An enemy projectile that, when activated, tweens along a curved path from its current position
 * to the destination set by SetMoveDestination. On arrival it hurts the player, spawns blood on
 * them and hands itself back to the spawner.
 */
using DG.Tweening;
using UnityEngine;

public class BulletEnemyThrower : BaseBullet
{
    protected Vector2 destination;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected virtual void Init()
    {
    }

    public override void Active()
    {
        base.Active();
        Move();
    }

    /// <summary>
    /// Must be called before Active, since Active starts the move at once using this value.
    /// </summary>
    public virtual void SetMoveDestination(Vector2 destination)
    {
        this.destination = destination;
    }

    protected override void Move()
    {
        MoveWithCurve(this.gameObject.transform.position, destination);
    }

    private void MoveWithCurve(Vector2 from, Vector2 to)
    {
        var paths = HA_MoveHelper.Instance.GetCurvePath(from, to);
        // DOPath takes a duration as its second argument, so speed here is the flight time in
        // seconds: larger values give slower throws.
        var tween = gameObject.transform.DOPath(paths.ToArray(), speed).SetEase(Ease.Linear)
            .OnComplete(() => { OnCompleteMoving(); });
    }

    protected virtual void OnCompleteMoving()
    {
        Finder.Instance.playerController.Hurt(damage);
        Finder.Instance.playerController.CreateBloodExp();
        HideBullet();
    }

    protected override void HideBullet()
    {
        base.HideBullet();
        SpawnerManager.Instance.Destroy(this.gameObject);
    }
}
