/*
 * Drives the first boss through a small state machine built on BaseEnemy states. It appears by
 * walking to PositionStart, then idles on randomly chosen idle paths until attackRate seconds
 * pass, when it picks a laser or a normal attack. Both attacks walk to DestinationNormalAttack,
 * hurt the player and shake the camera, then retire to the start position and idle again. Freezing
 * cancels the running coroutines and always ends in retire. Each damage or heal broadcasts the new
 * health, and the boss bar in the gameplay menu is shown on Start and hidden on death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss01BloodDevil : AbstractBoss
{
    [Header("Boss01BloodDevil")]
    public float shakeCameraAmplitude = 0.5f;
    public float shakeCameraDecay = 0.01f;
    public float damageNormal = 5f;
    public float damageLaser = 10f;


    private BaseState stateStartAppear;
    private BaseState stateAttackNormal;
    private BaseState stateAttackLaser;
    private BaseState stateIdle;
    private BaseState stateRetire;

    private WaypointsEnemyMover bossWaypointMover;
    private List<Vector3>[] idleMovePaths;

    private Vector3 positionStart;
    private Vector3 destinationNormalAttack;
    private CameraShake cameraShake;


    /// <summary>
    /// PositionStart is read as soon as InitStates switches to the appear state, and again on every
    /// retire. DestinationNormalAttack is read at the start of each attack move.
    /// </summary>
    public Vector3 PositionStart { get { return positionStart; } set { positionStart = value; } }
    public Vector3 DestinationNormalAttack { get { return destinationNormalAttack; } set { destinationNormalAttack = value; } }

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        Menu<GamePlayMenu>.Instance.SetActiveBossHealthBar(true);
    }

    protected override void CacheData()
    {
        base.CacheData();
        bossWaypointMover = gameObject.GetComponent<WaypointsEnemyMover>();
        // Reuses a CameraShake already on the main camera or adds one, so every shake below has a
        // target.
        cameraShake = Camera.main.GetComponent<CameraShake>();

        if (cameraShake == null)
        {
            cameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
        }
    }

    public override void InitStates()
    {
        base.InitStates();

        stateStartAppear = new BaseState("stateStartAppear");
        stateAttackNormal = new BaseState("stateAttackNormal");
        stateAttackLaser = new BaseState("stateAttackLaser");
        stateIdle = new BaseState("stateIdle");
        stateRetire = new BaseState("stateRetire");

        RegisterState(stateStartAppear);
        RegisterState(stateAttackNormal);
        RegisterState(stateAttackLaser);
        RegisterState(stateIdle);
        RegisterState(stateRetire);

        stateStartAppear.OnEnterState = OnEnterStateStartAppear;
        stateIdle.OnEnterState = OnEnterStateIdle;
        stateAttackNormal.OnEnterState = OnEnterStateAttackNormal;
        stateRetire.OnEnterState = OnEnterStateRetire;
        stateAttackLaser.OnEnterState = OnEnterStateAttackLaser;


        // Entering the appear state right away means the first move, to PositionStart, starts as
        // soon as the states are registered.
        ActiveBoss();
    }

    private void ActiveBoss()
    {
        SwitchState(stateStartAppear);
    }

    private List<Vector3> GetPathToStartPosition()
    {
        return new List<Vector3> { gameObject.transform.position, positionStart };
    }

    /// <summary>
    /// Needs at least one path before the boss first reaches idle, since MakeBossFreeIdleMove
    /// indexes the array with no length check.
    /// </summary>
    public void SetBossIdleMovePaths(List<Vector3>[] idleMovePaths)
    {
        this.idleMovePaths = idleMovePaths;
    }

    public override void TakeDamage(float amount)
    {
        base.TakeDamage(amount);
        // Each health-changing overload reports max and current health after the base has applied
        // the change.
        GlobalEventsTrigger.TriggerEventBossHealthChange(maxHealth, health);
    }

    public override void TakeHeal(float amount)
    {
        base.TakeHeal(amount);
        GlobalEventsTrigger.TriggerEventBossHealthChange(maxHealth, health);
    }

    public override void TakeDamage(float amount, DamagedByType damagedByType = DamagedByType.Bullet)
    {
        base.TakeDamage(amount, damagedByType);
        GlobalEventsTrigger.TriggerEventBossHealthChange(maxHealth, health);
    }

    /// <summary>
    /// Empty, so the base implementation does nothing for the boss; its health reaches the menu
    /// through the health-change events instead.
    /// </summary>
    protected override void ShowHealthBar()
    {
    }

    /// <summary>
    /// Knockback is ignored for the boss.
    /// </summary>
    public override void DoKnockBack(Vector3 direction, float force = 0)
    {
    }

    #region FADE

    protected override void OnEnterFreezeState()
    {
        // Stops all of this component's coroutines, which ends any attack, wait-to-attack or laser
        // loop in progress.
        StopAllCoroutines();

        if (coroutineFreeze != null)
        {
            StopCoroutine(coroutineFreeze);
        }

        coroutineFreeze = Freezing();

        StartCoroutine(coroutineFreeze);
    }

    protected override IEnumerator Freezing()
    {
        enemyMover.PauseMoving();
        TogglePauseAnimation();
        SpawnFreezeIce();
        yield return new WaitForSeconds(freezeDuration);
        enemyMover.ResumeMoving();
        TogglePauseAnimation();
        animator.Rebind();
        // Whatever the boss was doing before the freeze, it walks back to the start position
        // afterwards.
        SwitchState(stateRetire);
    }

    #endregion FADE

    #region state start appear

    private void OnEnterStateStartAppear()
    {
        MakeBossMoveToStartPosition(OnStartApearMoveToStartPositionComplete);
    }

    private void OnStartApearMoveToStartPositionComplete()
    {
        SwitchState(stateIdle);
    }

    private void MakeBossMoveToStartPosition(System.Action OnCompletePathToStartPosition = null)
    {
        // The current move is stopped before the waypoints are replaced, so the new two-point path
        // from the current position takes over.
        bossWaypointMover.StopMoving(false);
        bossWaypointMover.waypoints = GetPathToStartPosition();
        bossWaypointMover.Move(OnCompletePathToStartPosition);
    }

    #endregion state start appear

    #region state idle

    private void OnEnterStateIdle()
    {
        MakeBossFreeIdleMove();
        StartCoroutine(IEWaitToAttack());
    }

    private IEnumerator IEWaitToAttack()
    {
        yield return new WaitForSeconds(attackRate);

        // Range(0, 100) gives 0 to 99, so values 0 to 50 (51 of 100) choose the laser and 51 to 99
        // the normal attack.
        int random = UnityEngine.Random.Range(0, 100);
        if (random <= 50)
        {
            SwitchState(stateAttackLaser);
        }
        else
        {
            SwitchState(stateAttackNormal);
        }
    }

    #endregion state idle

    #region state random idle

    private void MakeBossFreeIdleMove()
    {
        int randomPathIndex = Random.Range(0, idleMovePaths.Length);

        bossWaypointMover.StopMoving(false);
        // Each completed idle path starts another random one, so the boss keeps wandering until a
        // state change replaces the path.
        bossWaypointMover.waypoints = idleMovePaths[randomPathIndex];
        bossWaypointMover.Move(OnIdleMoveComplete);
    }

    private void OnIdleMoveComplete()
    {
        MakeBossFreeIdleMove();
    }

    #endregion random idle

    #region state normal Attack

    private void OnEnterStateAttackNormal()
    {
        MoveToNormalAttackDestination();
    }

    private void MoveToNormalAttackDestination()
    {
        bossWaypointMover.StopMoving(false);
        bossWaypointMover.waypoints = GetPathToNormalAttackDestination();
        bossWaypointMover.Move(OnNormalAttackMoveToDestinationComplete);
    }

    private void OnNormalAttackMoveToDestinationComplete()
    {
        StartCoroutine(IEStartNormalAttackPlayer());
    }

    /// <summary>
    /// Each hit waits 0.4 s before landing, followed by a 0.5 s pause, so three hits last about 2.7
    /// s before retiring.
    /// </summary>
    private IEnumerator IEStartNormalAttackPlayer()
    {
        yield return (StartCoroutine(IENormalAttackPlayer()));
        yield return new WaitForSeconds(0.5f);
        yield return (StartCoroutine(IENormalAttackPlayer()));
        yield return new WaitForSeconds(0.5f);
        yield return (StartCoroutine(IENormalAttackPlayer()));
        yield return new WaitForSeconds(0.5f);
        SwitchState(stateRetire);
    }

    private IEnumerator IENormalAttackPlayer()
    {
        // Skips the hit if the state has changed, so a queued hit does nothing once the boss has
        // left normal attack.
        if (currentState != stateAttackNormal)
        {
            yield break;
        }

        animator.SetTrigger("AttackNormal");
        yield return new WaitForSeconds(0.4f); // duration animation
        HurtPlayer(damageNormal);
        cameraShake.ShakeCamera(shakeCameraDecay, shakeCameraAmplitude, new Vector3(1, 1, 0));
    }

    private void HurtPlayer(float damage)
    {
        Finder.Instance.playerController.Hurt(damage);
        Finder.Instance.playerController.CreateBloodExp();
    }

    private List<Vector3> GetPathToNormalAttackDestination()
    {
        var path = new List<Vector3>();
        path.Add(gameObject.transform.position);
        path.Add(DestinationNormalAttack);
        return path;
    }

    #endregion normal Attack

    #region state retire

    private void OnEnterStateRetire()
    {
        MakeBossMoveToStartPosition(OnStateRetireMoveToStartPositionComplete);
    }

    private void OnStateRetireMoveToStartPositionComplete()
    {
        SwitchState(stateIdle);
    }

    #endregion state retire

    #region state laster attack

    private void OnEnterStateAttackLaser()
    {
        MoveToLaserAttackDestination();
    }

    private void MoveToLaserAttackDestination()
    {
        bossWaypointMover.StopMoving(false);
        // The laser attack walks to the same destination as the normal attack.
        bossWaypointMover.waypoints = GetPathToNormalAttackDestination();
        bossWaypointMover.Move(OnLaserAttackMoveToDestinationComplete);
    }

    private void OnLaserAttackMoveToDestinationComplete()
    {
        StartCoroutine(IELaserAttackPlayer());
    }

    private IEnumerator IELaserAttackPlayer()
    {
        animator.SetTrigger("AttackLaser");
        // Waits for the length that layer 0 reports right after the trigger is set, then runs the
        // laser damage loop.
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

        yield return (StartCoroutine(IEDoLaserDamage()));
        animator.SetTrigger("AttackLaserEnd");
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

        SwitchState(stateRetire);
    }

    private IEnumerator IEDoLaserDamage()
    {
        // Ticks every 0.1 s for 2 s at 5% of damageLaser. With the default 10 that is 0.5 per tick
        // over about 20 ticks, roughly 10 in total. The loop ends early if the state leaves laser
        // attack.
        float timeOver = Time.time + 2f;
        float damage = damageLaser * 0.05f;

        while (true)
        {
            if (currentState != stateAttackLaser)
            {
                yield break;
            }

            if (timeOver < Time.time)
            {
                break;
            }

            HurtPlayer(damage);
            cameraShake.ShakeCamera(shakeCameraDecay, shakeCameraAmplitude * 0.8f, new Vector3(1, 1, 0));
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion state laster attack

    protected override void OnEnterDeathState()
    {
        base.OnEnterDeathState();
        // Hides the boss health bar that Start showed.
        Menu<GamePlayMenu>.Instance.SetActiveBossHealthBar(false);
    }

}
