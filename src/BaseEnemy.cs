/*
 * Runs an enemy's life as a small state machine with active, attacking, freeze, death and inactive
 * states, which are registered and entered in InitStates. Damage comes in through TakeDamage and
 * goes to DoDamageEnemy, which lowers health, plays hit feedback, slows the mover and switches to
 * the death state when health runs out. Death spawns an explosion chosen by damage type, raises an
 * enemy-dead event and hands the object back to SpawnerManager. Freeze pauses the mover and the
 * animator for a set time and then restores the earlier state. OnEnable resets health and
 * OnDisable clears the visual and coroutine state, so the same instance can be spawned again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseEnemy : AbstractFSMBehaviour, IDamagable
{
    /// <summary>
    /// Enemies whose current health cap is below this value never show the health bar. The check
    /// reads tempMaxHealth, so a MultilpleHealth boost can make the bar appear.
    /// </summary>
    private const float minHealthToShowHealthbar = 3000f;

    /// <summary>
    /// Death explosions for bullet deaths, and the fallback for flame deaths when
    /// zombieExpByFlamePrefabs is empty. If this array is empty, CreateDeadEffect skips the death
    /// effect entirely.
    /// </summary>
    [Header("Base attribute")] public GameObject[] zombieExpPrefabs;
    public GameObject[] zombieExpByFlamePrefabs;
    public float maxHealth;
    public float damage;
    public float speed;
    public float attackRate;
    public int score;
    public int gold;
    public int ruby;

    [Header("References")] public SpriteHealthBar spriteHealthBar;
    [Header("Freeze refs")] public GameObject[] freezeIcePrefabs;

    [Header("Blood Effects")] public GameObject[] bloodExpPrefabs;

    protected BaseState activeState;
    [ReadOnly] public float health;
    protected BaseState deathState;
    protected BaseState attackingState;
    protected BaseState freezeState;
    protected BaseState inactiveState;
    protected AbstractEnemyMover enemyMover;
    protected SpriteRenderer spriteRenderer;
    protected IEnumerator coroutineTakeDamageColor;
    protected IEnumerator coroutineShowHealthBar;

    protected IEnumerator coroutineFreeze;

    /// <summary>
    /// The state saved by Freeze and switched back to when the freeze timer ends.
    /// </summary>
    protected IState lastState;
    /// <summary>
    /// Set by Freeze before the state changes. Freezing reads it as the pause length and
    /// SpawnFreezeIce as the ice lifetime.
    /// </summary>
    protected float freezeDuration;
    protected Animator animator;
    protected FreezeIce freezeIce;
    protected ParticleSystem effectHealParticle;
    /// <summary>
    /// Current health cap, used to clamp heals and as the denominator of the health-bar fill. Init
    /// sets it to maxHealth and MultilpleHealth sets it to the boosted health.
    /// </summary>
    protected float tempMaxHealth;
    /// <summary>
    /// Damage type of the latest hit, kept so the death effect can be chosen once health reaches
    /// zero.
    /// </summary>
    protected DamagedByType deadByDamageType;

    /// <summary>
    /// Knockbacks weaker than this are ignored. DoKnockBack's default force of 0 is therefore
    /// dropped unless this is 0 or lower.
    /// </summary>
    public float minKnockBackForce = 0.1f;

    public float iceSize = 1f;

    protected virtual void Awake()
    {
        this.CacheData();
    }

    protected virtual void CacheData()
    {
        this.enemyMover = gameObject.GetComponent<AbstractEnemyMover>();
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        animator = gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// Resets health on every enable, so an instance spawned again starts at full health.
    /// </summary>
    protected virtual void OnEnable()
    {
        this.AddEvents();
        Init();
    }

    protected virtual void Init()
    {
        this.health = maxHealth;
        tempMaxHealth = maxHealth;
    }

    /// <summary>
    /// Sets both health and the cap to maxHealth times the multiplier, and a zero or negative
    /// multiplier falls back to 1. For example, maxHealth 2000 with multiplier 2 gives 4000, which
    /// also passes the 3000 health-bar threshold. OnEnable calls Init, which resets both values to
    /// maxHealth, so this must run after the object is enabled.
    /// </summary>
    public virtual void MultilpleHealth(float multiAmount)
    {
        if (multiAmount <= 0)
        {
            multiAmount = 1f;
        }

        this.health = maxHealth * multiAmount;
        tempMaxHealth = health;
    }

    /// <summary>
    /// Resets the tint, the bar, the animator and the movement, and stops all coroutines, so a
    /// pooled instance comes back without a leftover red tint, paused animator, freeze timer or
    /// attack loop.
    /// </summary>
    protected virtual void OnDisable()
    {
        this.RemoveEvents();
        spriteHealthBar.gameObject.SetActive(false);

        if (spriteRenderer != null)
            spriteRenderer.color = Color.white;

        if (animator != null)
            animator.enabled = true;

        if (enemyMover != null)
            enemyMover.StopMoving(true);

        StopAllCoroutines();
    }

    /// <summary>
    /// Creates and registers the five states and binds each one's enter, during and exit handlers.
    /// The inactive state only gets an enter handler. The machine then starts in the active state.
    /// </summary>
    public override void InitStates()
    {
        base.InitStates();
        this.deathState = new BaseState("deathState");
        this.activeState = new BaseState("activeState");
        this.attackingState = new BaseState("attackingState");
        freezeState = new BaseState("freezeState");
        inactiveState = new BaseState("inactiveState ");
        this.RegisterState(deathState);
        this.RegisterState(activeState);
        this.RegisterState(attackingState);
        this.RegisterState(freezeState);
        this.RegisterState(inactiveState);

        this.activeState.OnEnterState = new SimpleGameDelegate(this.OnEnterActiveState);
        this.activeState.OnDuringState = new SimpleGameDelegate(this.OnDuringActiveState);
        this.activeState.OnExitState = new SimpleGameDelegate(this.OnExitActiveState);
        this.attackingState.OnEnterState = new SimpleGameDelegate(this.OnEnterAttackingState);
        this.attackingState.OnDuringState = new SimpleGameDelegate(this.OnDuringAttackingState);
        this.attackingState.OnExitState = new SimpleGameDelegate(this.OnExitAttackingState);
        this.deathState.OnEnterState = new SimpleGameDelegate(this.OnEnterDeathState);
        this.deathState.OnDuringState = new SimpleGameDelegate(this.OnDuringDeathState);
        this.deathState.OnExitState = new SimpleGameDelegate(this.OnExitDeathState);

        freezeState.OnEnterState = OnEnterFreezeState;
        freezeState.OnDuringState = OnDuringFreezeState;
        freezeState.OnExitState = OnExitFreezeState;

        inactiveState.OnEnterState = OnEnterInactiveState;
        this.SwitchState(activeState);
    }

    private void OnEnterInactiveState()
    {
        Debug.Log("inactive_onenter" + gameObject.name);
    }

    /// <summary>
    /// Starts the mover and returns to the active state, for example after Stop. The null check
    /// covers calls made before InitStates has run.
    /// </summary>
    public virtual void ActiveEnemy()
    {
        this.Move();

        if (activeState != null && currentState != activeState)
        {
            SwitchState(activeState);
        }
    }

    private void FixSortingLayer()
    {
        spriteRenderer.sortingOrder =
            (int) Camera.main.WorldToScreenPoint(spriteRenderer.bounds.min).y * -1;
    }

    /// <summary>
    /// Adds the amount and then clamps health to tempMaxHealth, so healing never leaves health
    /// above the current cap.
    /// </summary>
    public virtual void TakeHeal(float amount)
    {
        this.health += amount;
        DoTakeHealEffect();

        if (health >= tempMaxHealth)
        {
            health = tempMaxHealth;
        }
    }

    private void DoTakeHealEffect()
    {
        ShowHealthBar();
    }

    /// <summary>
    /// If the enemy is frozen, breaks its ice first, then hands the object back to the spawner
    /// without the death effect, event or sound.
    /// </summary>
    public virtual void Remove()
    {
        if (currentState == freezeState)
        {
            if (freezeIce != null)
                freezeIce.DoBroken();
        }

        SpawnerManager.Instance.Destroy(gameObject);
    }

    /// <summary>
    /// Moves to the inactive state, whose only handler logs on entry, and detaches the mover's
    /// events. Without a mover only the state change happens.
    /// </summary>
    public void Stop()
    {
        SwitchState(inactiveState);
        if (enemyMover == null)
        {
            return;
        }
        enemyMover.ReleaseEvents();
    }

    /// <summary>
    /// This single-argument overload always records Bullet as the damage type.
    /// </summary>
    public virtual void TakeDamage(float amount)
    {
        this.deadByDamageType = DamagedByType.Bullet;
        this.DoDamageEnemy(amount);
    }

    public virtual void TakeDamage(float amount, DamagedByType damagedByType = DamagedByType.Bullet)
    {
        deadByDamageType = damagedByType;
        this.DoDamageEnemy(amount);
    }

    /// <summary>
    /// Every hit lowers health, shows blood, a red tint and the health bar, plays the hit sound and
    /// slows the mover. The enemy then switches to death once health is at or below zero; for
    /// example, 100 health and a 120 hit leave -20 and trigger death.
    /// </summary>
    protected virtual void DoDamageEnemy(float amount)
    {
        this.health -= amount;
        this.CreateBloodEffect();
        this.DoTakeDamageEffects();
        this.PlaySoundHit();
        this.enemyMover.SlowDown(0.50f, 0.35f);
        //check dead
        if (this.health <= 0f)
        {
            SwitchToDeath();
        }
    }

    protected virtual void CreateBloodEffect()
    {
        if (bloodExpPrefabs == null || bloodExpPrefabs.Length <= 0)
        {
            return;
        }

        // Random.Range with int arguments excludes the upper bound, so any prefab can be picked
        // and the index stays in range.
        var bloodEffect = SpawnerManager.Instance.Instantiate(bloodExpPrefabs[Random.Range(0, bloodExpPrefabs.Length)]);
        bloodEffect.transform.position = gameObject.transform.position;
    }

    /// <summary>
    /// Breaks the freeze ice before entering death, because OnEnterDeathState hands the enemy back
    /// to the spawner while the ice is a separate object.
    /// </summary>
    private void SwitchToDeath()
    {
        //if frezzing: remove freeze effect
        if (currentState == freezeState)
        {
            if (freezeIce != null)
                freezeIce.DoBroken();
        }

        SwitchState(deathState);
    }

    protected virtual void PlaySoundHit()
    {
        SingletonBehaviour<SoundManager>.Instance.PlaySoundZombieHit();
    }

    private void DoTakeDamageEffects()
    {
        ShowTakeDamageColor();
        ShowHealthBar();
    }

    /// <summary>
    /// Stopping the previous coroutine restarts the 0.5 s timer, so a burst of hits keeps the
    /// sprite red until 0.5 s after the last one.
    /// </summary>
    protected virtual void ShowTakeDamageColor()
    {
        if (coroutineTakeDamageColor != null)
        {
            StopCoroutine(coroutineTakeDamageColor);
        }

        this.coroutineTakeDamageColor = IE_DoTakeDamageColor();
        StartCoroutine(coroutineTakeDamageColor);
    }

    IEnumerator IE_DoTakeDamageColor()
    {
        this.spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(0.5f);
        this.spriteRenderer.color = Color.white;
    }

    /// <summary>
    /// Uses the same restart pattern as the tint, so the bar stays visible until 0.5 s after the
    /// latest hit or heal. This applies only to enemies whose cap is at least 3000.
    /// </summary>
    protected virtual void ShowHealthBar()
    {
        if (tempMaxHealth < minHealthToShowHealthbar)
        {
            return;
        }

        if (coroutineShowHealthBar != null)
        {
            StopCoroutine(coroutineShowHealthBar);
        }

        coroutineShowHealthBar = IE_ShowHealthBar();
        StartCoroutine(coroutineShowHealthBar);
    }

    IEnumerator IE_ShowHealthBar()
    {
        this.spriteHealthBar.gameObject.SetActive(true);
        // Fraction of the cap that is left; for example, 1500 of 6000 gives 0.25.
        var fillValue = this.health / tempMaxHealth;
        this.spriteHealthBar.Fill(fillValue);
        yield return new WaitForSeconds(0.5f);
        this.spriteHealthBar.gameObject.SetActive(false);
    }

    protected virtual void Move()
    {
        this.enemyMover.OnMovingCompleted += this.OnMovingCompleted;
        this.enemyMover.Move();
    }

    #region  Freeze state handling

    /// <summary>
    /// Ignored while already frozen, so a second freeze neither extends the duration nor overwrites
    /// lastState with the freeze state itself.
    /// </summary>
    public virtual void Freeze(float duration)
    {
        if (currentState == freezeState)
        {
            return;
        }

        lastState = currentState;
        freezeDuration = duration;
        SwitchState(freezeState);
    }

    #endregion

    #region Heal effect
    /// <summary>
    /// Skips spawning while the previous heal particle is still alive, so repeated heals don't
    /// stack effects. The particle system is taken from the newly spawned object for the next
    /// check.
    /// </summary>
    public virtual void CreateEffectHeal(GameObject effectHealPrefab, Vector2 position)
    {
        if (effectHealParticle != null)
        {
            if (effectHealParticle.IsAlive())
                return;
        }

        var effectObject = SpawnerManager.Instance.Instantiate(effectHealPrefab);
        effectObject.transform.position = position;
        effectHealParticle = effectObject.GetComponent<ParticleSystem>();
    }
    #endregion

    /// <summary>
    /// Knockback is ignored while frozen or attacking, and for any force below minKnockBackForce.
    /// </summary>
    public virtual void DoKnockBack(Vector3 direction, float force = 0f)
    {
        if (currentState == freezeState || currentState == attackingState)
        {
            return;
        }

        if (force < minKnockBackForce)
        {
            return;
        }

        enemyMover.KnockBack(direction, force);
    }

    #region Attacking state handling

    protected void OnMovingCompleted()
    {
    }

    protected virtual void OnEnterAttackingState()
    {
        StartCoroutine(this.Attack());
    }

    /// <summary>
    /// Hurts the player and spawns smoke right away, then once every attackRate seconds. The state
    /// is checked again after each wait, so leaving the attacking state ends the loop when the
    /// current wait finishes.
    /// </summary>
    protected virtual IEnumerator Attack()
    {
        while (currentState == attackingState)
        {
            Finder.Instance.playerController.Hurt(damage);
            Finder.Instance.playerController.CreateSmoke(gameObject.transform.position);
            yield return new WaitForSeconds(attackRate);
        }
    }

    #endregion

    #region Death state handling

    /// <summary>
    /// Order on death: the explosion effect, the enemy-dead event carrying this enemy, the death
    /// sound, and then the hand-back to the spawner.
    /// </summary>
    protected virtual void OnEnterDeathState()
    {
        CreateDeadEffect();
        TriggerEventEnemyDead();
        PlaySoundDead();
        SpawnerManager.Instance.Destroy(gameObject);
    }

    /// <summary>
    /// Returns early when no bullet-death prefab is set, and logs an error if the chosen array slot
    /// is empty.
    /// </summary>
    protected virtual void CreateDeadEffect()
    {
        if (zombieExpPrefabs == null || zombieExpPrefabs.Length <= 0)
        {
            return;
        }

        var deadPrefab = GetDeadExpPrefab(deadByDamageType);
        if (deadPrefab == null)
        {
            Debug.LogError("Dead exp prefab is null!");
            return;
        }

        var effect = SpawnerManager.Instance.Instantiate(deadPrefab);
        effect.transform.position = gameObject.transform.position;
    }

    /// <summary>
    /// Flame deaths use the flame prefabs when there are any and the regular ones otherwise, and
    /// the prefab is then picked at random from that array.
    /// </summary>
    protected virtual GameObject GetDeadExpPrefab(DamagedByType damagedByType)
    {
        var index = 0;
        GameObject[] expPrefabs = null;
        GameObject expPrefab = null;
        switch (deadByDamageType)
        {
            case DamagedByType.Bullet:
                expPrefabs = zombieExpPrefabs;
                break;
            case DamagedByType.Flame:
                if (zombieExpByFlamePrefabs.Length > 0)
                {
                    expPrefabs = zombieExpByFlamePrefabs;
                }
                else
                {
                    expPrefabs = zombieExpPrefabs;   
                }

                break;
        }

        index = Random.Range(0, expPrefabs.Length);
        expPrefab = expPrefabs[index];
        return expPrefab;
    }

    private void TriggerEventEnemyDead()
    {
        Event_EnemyDead enemyDead = new Event_EnemyDead();
        enemyDead.deadEnemy = this;
        EventManager.Instance.TriggerEvent(enemyDead);
    }

    protected virtual void PlaySoundDead()
    {
        SingletonBehaviour<SoundManager>.Instance.PlaySoundZombieDead();
    }

    protected virtual void OnExitDeathState()
    {
    }

    protected virtual void OnDuringDeathState()
    {
    }

    #endregion

    #region Attacking state handling

    protected virtual void OnExitAttackingState()
    {
    }

    protected virtual void OnDuringAttackingState()
    {
    }

    #endregion

    #region Active state handling

    protected virtual void OnExitActiveState()
    {
    }

    protected virtual void OnDuringActiveState()
    {
    }

    protected virtual void OnEnterActiveState()
    {
    }

    #endregion

    #region Freeze state handling

    /// <summary>
    /// Stops any running freeze timer before starting a new one, so two timers never resume
    /// movement or toggle the animator separately.
    /// </summary>
    protected virtual void OnEnterFreezeState()
    {
        if (coroutineFreeze != null)
        {
            StopCoroutine(coroutineFreeze);
        }

        coroutineFreeze = this.Freezing();
        StartCoroutine(coroutineFreeze);
    }

    /// <summary>
    /// The same toggle pauses and resumes the animator, so the two calls must stay paired. The
    /// state is restored before the animator resumes, unless the enemy left the freeze state
    /// meanwhile (for example by Stop).
    /// </summary>
    protected virtual IEnumerator Freezing()
    {
        this.enemyMover.PauseMoving();
        TogglePauseAnimation();
        SpawnFreezeIce();
        yield return new WaitForSeconds(freezeDuration);
        this.enemyMover.ResumeMoving();
        if (currentState == freezeState)
            this.SwitchState(lastState);
        TogglePauseAnimation();
    }

    /// <summary>
    /// The ice is scaled by iceSize and drawn 5 sorting orders above the enemy so it covers the
    /// sprite. Its own timer gets the same duration as the freeze.
    /// </summary>
    protected virtual void SpawnFreezeIce()
    {
        var freezeIceObject =
            SpawnerManager.Instance.Instantiate(freezeIcePrefabs[Random.Range(0, freezeIcePrefabs.Length)]);
        freezeIceObject.transform.position = gameObject.transform.position;
        freezeIceObject.transform.localScale = new Vector3(iceSize, iceSize, 1f);
        freezeIce = freezeIceObject.GetComponent<FreezeIce>();
        freezeIce.SetSortingLayer(spriteRenderer.sortingOrder + 5);
        freezeIce.StartFreeze(freezeDuration);
    }

    protected virtual void TogglePauseAnimation()
    {
        this.animator.enabled = !this.animator.enabled;
    }

    protected virtual void ChangeToFreezeColor()
    {
        this.spriteRenderer.color = Color.blue;
    }

    protected virtual void ChangeToNormalColor()
    {
        this.spriteRenderer.color = Color.white;
    }

    protected virtual void OnDuringFreezeState()
    {
    }

    protected virtual void OnExitFreezeState()
    {
    }

    #endregion

    protected virtual void AddEvents()
    {
    }

    /// <summary>
    /// OnDisable calls this to detach the mover's events; Stop does the same release directly.
    /// </summary>
    protected virtual void RemoveEvents()
    {
        enemyMover.ReleaseEvents();
    }

   

    public void Reverse(float duration)
    {
        this.enemyMover.Reverse(duration);
    }
}
