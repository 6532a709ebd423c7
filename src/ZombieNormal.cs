/*
 * Basic zombie: it moves only when a mover exists, switches to attacking once movement completes
 * or is killed, and plays the Attack trigger on entering that state.
 */
using UnityEngine;

public class ZombieNormal : BaseEnemy
{
    #region Implements MonoBehaviors

    protected override void AddEvents()
    {
        base.AddEvents();

        enemyMover.OnMovingCompleted += () => { SwitchState(attackingState); };
        enemyMover.OnMovingKilled += () => { SwitchState(attackingState); };
    }

    protected override void Move()
    {
        // Without a mover, base movement is skipped.
        if (enemyMover == null)
        {
            return;
        }

        base.Move();
    }

    #region Implements States

    protected override void OnEnterAttackingState()
    {
        base.OnEnterAttackingState();
        animator.SetTrigger("Attack");
    }

    #endregion Implements States

    #endregion 
}
