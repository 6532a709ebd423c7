/*
 * Zombie with two forms. It walks its path, and when movement completes or is killed it switches
 * to attacking. The first time it enters attacking it awakens: an explosion effect spawns, damage
 * is taken through the awakened collider instead of the normal one, and health is reset to
 * healthAwake. The IsAwaken flag then picks the awakened freeze ice and death explosion over the
 * base ones.
 */
using UnityEngine;

public class ZombieDracula : BaseEnemy
{
    [Header("Zombie Dracula")]
    public float healthAwake;
    public GameObject effectExplosionAwake;
    public BoxCollider2D colliderNormal;
    public BoxCollider2D colliderAwaken;

    public GameObject deathExpAwake;
    public GameObject freezeIceAwake;

    protected bool IsAwaken;

    #region Implements MonoBehaviors

    protected override void AddEvents()
    {
        base.AddEvents();

        enemyMover.OnMovingCompleted += () => { SwitchState(attackingState); };
        enemyMover.OnMovingKilled += () => { SwitchState(attackingState); };
    }

    #region Implements States

    protected override void Init()
    {
        base.Init();

        // Init restores the normal form and its collider.
        EnableColliderTakeDamage(colliderNormal);
        IsAwaken = false;
    }

    protected override void CacheData()
    {
        base.CacheData();

        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    protected override void OnEnterAttackingState()
    {
        base.OnEnterAttackingState();
        animator.SetTrigger("IsAttacking");

        if (!IsAwaken)
        {
            SpawnEffectExplosionAwake();
            EnableColliderTakeDamage(colliderAwaken);
            // Health is set outright, not added: a zombie with 3 left and healthAwake 40 ends up
            // with 40, and tempMaxHealth is set to the same value.
            SetNewHealth(healthAwake);
            IsAwaken = true;
        }
    }

    #endregion Implements States

    #endregion

    /// <summary>
    /// Only colliderNormal selects the normal form; any other argument activates the awakened
    /// collider, and just one of the two is active afterwards.
    /// </summary>
    private void EnableColliderTakeDamage(BoxCollider2D collider)
    {
        if (collider == colliderNormal)
        {
            colliderNormal.gameObject.SetActive(true);
            colliderAwaken.gameObject.SetActive(false);
        }
        else
        {
            colliderNormal.gameObject.SetActive(false);
            colliderAwaken.gameObject.SetActive(true);
        }
    }

    private void SpawnEffectExplosionAwake()
    {
        GameObject effect = SpawnerManager.Instance.Instantiate(effectExplosionAwake);
        effect.transform.position = gameObject.transform.position;
    }

    protected virtual void SetNewHealth(float amount)
    {
        health = amount;
        tempMaxHealth = health;
    }

    protected override void SpawnFreezeIce()
    {
        if (IsAwaken)
        {
            GameObject freezeIceGameObj = SpawnerManager.Instance.Instantiate(freezeIceAwake);
            freezeIceGameObj.transform.position = gameObject.transform.position;
            // The awakened ice is scaled 1.5 in x and y and drawn five sorting orders above the
            // zombie's sprite, which CacheData takes from its children.
            freezeIceGameObj.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            freezeIce = freezeIceGameObj.GetComponent<FreezeIce>();
            freezeIce.SetSortingLayer(spriteRenderer.sortingOrder + 5);
            freezeIce.StartFreeze(freezeDuration);
        }
        else
        {
            base.SpawnFreezeIce();
        }
    }

    protected override GameObject GetDeadExpPrefab(DamagedByType damagedByType)
    {
        if (!IsAwaken)
        {
            return base.GetDeadExpPrefab(damagedByType);
        }

        return deathExpAwake;
    }
}
