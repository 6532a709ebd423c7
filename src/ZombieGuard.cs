/*
 * Zombie with a shield that soaks damage before its health does. Each hit while shielded lowers
 * shieldHeath, spawns a touch effect and slows the mover. When the shield reaches zero, the
 * current state is remembered and the lost-shield state stuns the zombie for
 * durationLostSheildStun. After the stun it moves faster if it had been moving, or attacks if it
 * had been attacking, and from then on damage goes to the base health logic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieGuard : BaseEnemy
{
    [Header("Special")]
    public float shieldHeath;
    public float fastMovingRate;
    public GameObject sheildTouchEffect;
    public Transform sheildTouchEffectPosition;
    public GameObject effectBrokenShieldPrefab;

    private BaseState lostShieldState;
    private BaseState lostShieldAttackingState;
    private BaseState lostShieldMovingState;
    /// <summary>
    /// State that was current when the shield broke; LostShield compares it with activeState and
    /// attackingState.
    /// </summary>
    private IState prevLostShield;
    private bool isLostShield;
    private IEnumerator coroutineLostShield;

    [Header("Sheild Effects")]
    public float durationLostSheildStun = 1f;

    #region Implements MonoBehaviors

    #region Ability Implements



    public override void InitStates()
    {
        base.InitStates();

        lostShieldState = new BaseState("lost_shield_state");
        lostShieldAttackingState = new BaseState("lost_shield_attacking");
        lostShieldMovingState = new BaseState("lost_shield_moving");

        RegisterState(lostShieldState);
        RegisterState(lostShieldMovingState);
        RegisterState(lostShieldAttackingState);

        lostShieldState.OnEnterState = OnEnterLostShield;
        lostShieldState.OnExitState = OnExitLostShield;

        lostShieldMovingState.OnEnterState = OnEnterLostShieldMoving;
        lostShieldAttackingState.OnEnterState = OnEnterLostShieldAttacking;
    }

    protected override void CacheData()
    {
        base.CacheData();

        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    #endregion Ability Implements

    private void OnEnterLostShieldMoving()
    {
        // Applies fastMovingRate to the mover through SetMovingPercent.
        enemyMover.SetMovingPercent(fastMovingRate);
    }

    private void OnEnterLostShieldAttacking()
    {
        animator.SetTrigger("IsAttacking");
    }

    private void OnEnterLostShield()
    {
        enemyMover.PauseMoving();
        coroutineLostShield = LostShield();
        StartCoroutine(coroutineLostShield);
        SpawnEffectLostSheild();
    }

    private void SpawnEffectLostSheild()
    {
        GameObject effectGameObj = SpawnerManager.Instance.Instantiate(effectBrokenShieldPrefab);
        effectGameObj.transform.position = sheildTouchEffectPosition.position;
    }

    private void OnExitLostShield()
    {
        // Leaving the stun state resumes movement and stops the stun coroutine, so a state change
        // during the stun cancels the later switch.
        enemyMover.ResumeMoving();
        StopCoroutine(coroutineLostShield);
    }

    private IEnumerator LostShield()
    {
        isLostShield = true;
        animator.SetTrigger("IsLostShield");
        yield return new WaitForSeconds(durationLostSheildStun);

        // If the remembered state was neither of these, no switch happens and the zombie stays in
        // the lost-shield state with movement paused.
        if (prevLostShield == activeState)
        {
            SwitchState(lostShieldMovingState);
        }
        else if (prevLostShield == attackingState)
        {
            SwitchState(lostShieldAttackingState);
        }
    }

    #endregion

    /// <summary>
    /// Only the one-argument overload is intercepted. Excess damage does not carry over: a shield
    /// of 3 hit for 10 is left at -7 and health is untouched.
    /// </summary>
    public override void TakeDamage(float amount)
    {
        if (!isLostShield)
        {
            shieldHeath -= amount;
            SpawnEffectTouchSheild();

            if (shieldHeath <= 0 && !isLostShield)
            {
                prevLostShield = currentState;
                SwitchState(lostShieldState);
            }

            enemyMover.SlowDown(0.5f, 0.35f);
        }
        else
        {
            base.TakeDamage(amount);
        }
    }

    private void SpawnEffectTouchSheild()
    {
        GameObject effect = SpawnerManager.Instance.Instantiate(sheildTouchEffect); 
        effect.transform.position = sheildTouchEffectPosition.position;
    }

    protected override void AddEvents()
    {
        base.AddEvents();

        enemyMover.OnMovingCompleted += () => { SwitchState(attackingState); };
        enemyMover.OnMovingKilled += () => { SwitchState(attackingState); };
    }

    protected override void OnEnterAttackingState()
    {
        base.OnEnterAttackingState();
        animator.SetTrigger("IsAttacking");
    }
}
