/*
 * Zombie that heals other enemies around it. Once activated it loops forever: every healRate
 * seconds, unless frozen, it runs a heal pulse that repeatedly heals whatever the heal circle hits
 * on layerHeal. Each frame, while moving, it stops and switches to attacking when close to the
 * player, and it feeds its per-frame movement to the animator. Attacking does nothing extra.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieHealer : BaseEnemy
{
    public CircleCollider2D healCollider;
    public LayerMask layerHeal;
    public GameObject effectHeal;

    private Transform playerTransform;
    private EffectHealArea effectHealArea;
    private Vector2 lastPosition;

    [Header("ZombieHealer")]
    public float distanceToStopMoving = 10;
    public float healRate = 5;
    public float healthPerRate = 50;
    public float healDuration = 5;

    public override void Start()
    {
        base.Start();
        playerTransform = Finder.Instance.playerController.transform;
        effectHealArea = healCollider.GetComponent<EffectHealArea>();
    }

    public override void ActiveEnemy()
    {
        base.ActiveEnemy();
        StartCoroutine(StartHeal());
    }

    #region Implements MonoBehaviors

    #region Implements States

    private IEnumerator StartHeal()
    {
        while (true)
        {
            yield return new WaitForSeconds(healRate);

            if (currentState != freezeState)
            {
                yield return (StartCoroutine(DoHealing()));
            }

        }
    }

    private IEnumerator DoHealing()
    {
        healCollider.gameObject.SetActive(true);
        effectHealArea.Enable();

        // The pulse is split into 100 steps: with healDuration 5 and healthPerRate 50, each step
        // waits 0.05 s and heals 0.5, for 50 per target in total.
        int steps = 100;
        float durationPerStep = healDuration / steps;
        float healthPerStep = healthPerRate / steps;
        float timeBreak = Time.time + healDuration;
        float elapsedTime = 0;

        animator.SetBool("IsHealing", true);

        while (true)
        {
            if (elapsedTime >= healDuration)
                break;

            // Freezing ends the pulse early; the area effect and healing animation are still
            // turned off below.
            if (currentState == freezeState)
                break;

            RaycastHit2D[] hits = CommonHelper.Instance.GetHitsCircleCollider(healCollider, gameObject, layerHeal);
            CommonHelper.Instance.HealEnemys(hits, healthPerStep);
            CommonHelper.Instance.CreateEffectHeal(hits, effectHeal);

            elapsedTime += durationPerStep;
            yield return new WaitForSeconds(durationPerStep);
        }

        effectHealArea.Disable();
        animator.SetBool("IsHealing", false);
    }

    #endregion Implements States

    public override void Update()
    {
        base.Update();
        CheckStopMoving();
        CheckMovingAnimator();
    }

    private void CheckStopMoving()
    {
        if (currentState != activeState)
            return;

        var sqrMagnitude = ((Vector2)(transform.position - playerTransform.position)).sqrMagnitude;
        // The squared distance is compared with distanceToStopMoving itself, so the default 10
        // stops the zombie within about 3.16 units of the player.
        if (sqrMagnitude < distanceToStopMoving)
        {
            enemyMover.StopMoving(false);
            SwitchState(attackingState);
        }
    }

    private void CheckMovingAnimator()
    {
        // lastPosition starts at the origin, so the first frame reports the squared distance from
        // (0,0).
        Vector2 movingDirection = (Vector2)gameObject.transform.position - lastPosition;
        float speed = Vector2.SqrMagnitude(movingDirection);
        lastPosition = (Vector2)gameObject.transform.position;
        animator.SetFloat("speed", speed);
    }

    #endregion



    protected override void OnEnterAttackingState()
    {

    }
}
