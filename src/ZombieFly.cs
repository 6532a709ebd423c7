/*
 * Flying zombie that follows its path and, when movement completes or is killed, switches to
 * attacking and plays its attack trigger.
 */
using UnityEngine;

public class ZombieFly : BaseEnemy
{
    #region Implements MonoBehaviors

    protected override void AddEvents()
    {
        base.AddEvents();

        enemyMover.OnMovingCompleted += () => { SwitchState(attackingState); };
        enemyMover.OnMovingKilled += () => { SwitchState(attackingState); };
    }

    protected override void CacheData()
    {
        base.CacheData();

        // The sprite is taken from a child object.
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }


    #region Implements States

    protected override void OnEnterAttackingState()
    {
        base.OnEnterAttackingState();
        animator.SetTrigger("IsAttacking");
    }

    #endregion Implements States

    #endregion


}
