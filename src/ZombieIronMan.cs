/*
 * Armoured zombie that takes less damage from bullets and more from other sources. It attacks the
 * player at a fixed rate while in the attacking state and exposes toggles for two laser objects.
 * It switches to attacking once movement completes or is killed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieIronMan : BaseEnemy
{
    [Header("Zombie Iron Man")]
    public GameObject[] lasers;
    public float decreaseDamageAmountPercent = 0.5f;
    public float increaseDamageAmountPercent = 1.5f;

    #region Implements MonoBehaviors

    protected override void AddEvents()
    {
        base.AddEvents();

        enemyMover.OnMovingCompleted += () => { SwitchState(attackingState); };
        enemyMover.OnMovingKilled += () => { SwitchState(attackingState); };
    }

    protected override void Move()
    {
        if (enemyMover == null)
        {
            return;
        }

        base.Move();
    }

    public override void TakeDamage(float amount)
    {
        // The one-argument overload always uses the bullet scaling.
        amount *= decreaseDamageAmountPercent;
        base.TakeDamage(amount);
    }

    /// <summary>
    /// Bullet damage is scaled by decreaseDamageAmountPercent and any other type by
    /// increaseDamageAmountPercent: 20 from a bullet becomes 10, and 20 from another source becomes
    /// 30. The damage type is recorded and the result goes straight to DoDamageEnemy.
    /// </summary>
    public override void TakeDamage(float amount, DamagedByType damagedByType = DamagedByType.Bullet)
    {
        if (damagedByType == DamagedByType.Bullet)
        {
            amount *= decreaseDamageAmountPercent;
        }
        else
        {
            amount *= increaseDamageAmountPercent;
        }

        deadByDamageType = damagedByType;
        DoDamageEnemy(amount);
    }

    #region Implements States

    protected override void OnEnterAttackingState()
    {
        base.OnEnterAttackingState();
        animator.SetTrigger("Attack");
    }

    protected override IEnumerator Attack()
    {
        // One second passes before the first hit; then the player is hurt by damage every
        // attackRate seconds until the state changes.
        yield return new WaitForSeconds(1f);

        while (true)
        {
            if (currentState != attackingState)
            {
                break;
            }

            Finder.Instance.playerController.Hurt(damage);
            Finder.Instance.playerController.CreateBloodExp();
            yield return new WaitForSeconds(attackRate);
        }
    }

    #endregion Implements States

    /// <summary>
    /// 0: false
    /// 1: true
    /// </summary>
    /// <param name="enable"></param>
    public void SetActiveLaserLeft(int enable)
    {
        // Any positive value turns the laser on, and zero or negative turns it off. Left is
        // lasers[0] and right is lasers[1].
        bool b = enable > 0 ? true : false;
        lasers[0].gameObject.SetActive(b);
    }

    /// <summary>
    /// 0: false
    /// 1: true
    /// </summary>
    /// <param name="enable"></param>
    public void SetActiveLaserRight(int enable)
    {
        bool b = enable > 0 ? true : false;
        lasers[1].gameObject.SetActive(b);
    }

    public void DisableAllLasers()
    {
        for (int i = 0; i < lasers.Length; i++)
        {
            lasers[i].gameObject.SetActive(false);
        }
    }

    #endregion
}
