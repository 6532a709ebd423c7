/*
 * Applies gameplay effects to objects found by 2D physics casts, and supplies small collider,
 * particle and sprite helpers. The hit-based methods take hits, usually from GetHitsBoxCollider or
 * GetHitsCircleCollider. For each hit they climb from the hit transform to the object carrying the
 * needed component (IDamagable, AbstractEnemyMover or BaseEnemy), then damage, slow, freeze, heal
 * or knock it back. The only state is the lazily created shared instance.
 */
using UnityEngine;


public class CommonHelper
{
    #region SINGLETON PATTERN
    private static CommonHelper _Instance;
	public static CommonHelper Instance
	{
		get
		{
			// Created on first access; being a plain class rather than a MonoBehaviour, it needs
			// no scene object to exist.
			if(_Instance ==null)
			{
				_Instance = new CommonHelper();
			}

			return _Instance;
		}
	}
	#endregion
    /// <summary>
    /// When damagedByType is omitted, the damage is reported as Bullet damage.
    /// </summary>
    public void DoDamageRaycastHits(RaycastHit2D[] hits, float damage, DamagedByType damagedByType = DamagedByType.Bullet)
    {
        for (int i = 0; i < hits.Length; ++i)
        {
            Transform tem = hits[i].transform;

            // A hit collider may sit on a child object, so parents are climbed until an ancestor
            // implementing IDamagable is found; every hit-based method below repeats this climb
            // for its own component.
            while (tem.gameObject.GetComponent<IDamagable>() == null)
            {
                tem = tem.parent;
            }
            tem.gameObject.GetComponent<IDamagable>().TakeDamage(damage, damagedByType);
        }
    }
    public void SlowDownEnemys(RaycastHit2D[] hits, float percent)
    {
        for (int i = 0; i < hits.Length; ++i)
        {
            Transform tem = hits[i].transform;

            while (tem.gameObject.GetComponent<AbstractEnemyMover>() == null)
            {
                tem = tem.parent;
            }
            tem.gameObject.GetComponent<AbstractEnemyMover>().SlowDown(percent, 0.5f);
        }
    }
    public void FreezeEnemys(RaycastHit2D[] hits, float duration)
    {
        for (int i = 0; i < hits.Length; ++i)
        {
            Transform tem = hits[i].transform;

            while (tem.gameObject.GetComponent<BaseEnemy>() == null)
            {
                tem = tem.parent;
            }
            tem.gameObject.GetComponent<BaseEnemy>().Freeze(duration);
        }
    }
    /// <summary>
    /// Instantiates the effect through SpawnerManager and places it at position. Particles live for
    /// half of affectDuration (a 2-second effect gives 1-second particles), the system runs for
    /// affectDuration, and the shape radius becomes radius.
    /// </summary>
    public void SpawnAutoHideParticle(GameObject effectPrefab, Vector2 position, float affectDuration, float radius)
    {
        GameObject temObj = SpawnerManager.Instance.Instantiate(effectPrefab);
        temObj.transform.position = position;
        ParticleExtension temP = temObj.GetComponent<ParticleExtension>();
        if (temP == null)
        {
            Debug.LogError("Particle extension is null");
        }
        // The particle is switched off before its settings change and is switched back on only
        // after StartAutoHide has been called.
        temP.SetActiveParticle(false);
        temP.SetParticleStartLifeTime(affectDuration * 0.5f);
        temP.SetParticleDuration(affectDuration);
        temP.SetParticleShapeRadius(radius);
        temP.StartAutoHide();
        temP.SetActiveParticle(true);
    }
    public void DoDamageRaycastHit(RaycastHit2D hit, float damage)
    {
        Transform tem = hit.transform;
        while (tem.gameObject.GetComponent<IDamagable>() == null)
        {
            tem = tem.parent;
        }
        tem.gameObject.GetComponent<IDamagable>().TakeDamage(damage);
    }
    public void DoKnockBackRaycastHit(RaycastHit2D hit, float force, Transform startForceTransform = null)
    {
        Transform tem = hit.transform;

        while (tem.gameObject.GetComponent<BaseEnemy>() == null)
        {
            tem = tem.parent;
        }

        // The push vector runs from the force origin to the enemy. With the enemy at (3,0) and the
        // origin at (1,0), distance is (2,0), pushing away from the origin; without
        // startForceTransform the player is the origin.
        Vector3 distance = Vector3.zero;
        if (startForceTransform == null)
        {
            distance = tem.gameObject.transform.position - Finder.Instance.playerController.transform.position;
        }
        else
        {
            distance = tem.gameObject.transform.position - startForceTransform.position;
        }

        tem.gameObject.GetComponent<BaseEnemy>().DoKnockBack(distance, force);
    }
    public void DoKnockBackRaycastHits(RaycastHit2D[] hits, float force, Transform startForceTransform = null)
    {
        for (int i = 0; i < hits.Length; ++i)
        {
            Transform tem = hits[i].transform;

            while (tem.gameObject.GetComponent<BaseEnemy>() == null)
            {
                tem = tem.parent;
            }

            // The origin is chosen as in DoKnockBackRaycastHit but recomputed per hit, so each
            // enemy is pushed along its own line.
            Vector3 distance = Vector3.zero;
            if (startForceTransform == null)
            {
                distance = tem.gameObject.transform.position - Finder.Instance.playerController.transform.position;
            }
            else
            {
                distance = tem.gameObject.transform.position - startForceTransform.position;
            }

            tem.gameObject.GetComponent<BaseEnemy>().DoKnockBack(distance, force);
        }
    }
    /// <summary>
    /// Multiplies the local size by the object's local scale, with Abs keeping a mirrored object
    /// from giving a negative size: size (1,2) with scale (-2,0.5) gives (2,1).
    /// </summary>
    public Vector2 GetBoxColliderSizeWithScale(BoxCollider2D collider, GameObject gameObj)
    {
        Vector2 size = collider.size;
        size.x = collider.size.x * Mathf.Abs(gameObj.transform.localScale.x);
        size.y = collider.size.y * Mathf.Abs(gameObj.transform.localScale.y);
        return size;
    }
    public RaycastHit2D[] GetHitsCircleCollider(CircleCollider2D collider, GameObject ownerGameObject, LayerMask layerMask)
    {
        // Bounds are in world space, so the center and x extent already include scaling. Zero
        // direction and distance make the cast an overlap test at the circle's current place.
        Vector2 pos = collider.bounds.center;
        float radius = collider.bounds.extents.x;
        float ang = ownerGameObject.transform.rotation.eulerAngles.z;
        RaycastHit2D[] hits = Physics2D.CircleCastAll(pos, radius, Vector2.zero, 0, layerMask.value);
        return hits;
    }
    public void HealEnemys(RaycastHit2D[] hits, float amount)
    {
        for (int i = 0; i < hits.Length; ++i)
        {
            Transform tem = hits[i].transform;

            while (tem.gameObject.GetComponent<BaseEnemy>() == null)
            {
                tem = tem.parent;
            }
            tem.gameObject.GetComponent<BaseEnemy>().TakeHeal(amount);
        }
    }
    public void CreateEffectHeal(RaycastHit2D[] hits, GameObject effectHealPrefab)
    {
        for (int i = 0; i < hits.Length; ++i)
        {
            Transform tem = hits[i].transform;

            while (tem.gameObject.GetComponent<BaseEnemy>() == null)
            {
                tem = tem.parent;
            }
            // The heal effect spawns at the horizontal center of the hit collider, on its top
            // edge.
            Vector2 spawnPos = new Vector2(hits[i].collider.bounds.center.x, hits[i].collider.bounds.max.y);
            tem.gameObject.GetComponent<BaseEnemy>().CreateEffectHeal(effectHealPrefab, spawnPos);
        }
    }
    /// <summary>
    /// EmissionModule is a struct, but Unity's modules write through to their particle system, so
    /// setting rateOverTime on the passed copy changes the system.
    /// </summary>
    public void SetParticleEmissionRate(ParticleSystem.EmissionModule emission, float rate)
    {
        emission.rateOverTime = rate;
    }
    public void SetSpriteAlpha(SpriteRenderer sprite,float amount)
    {
        Color color = sprite.color;
        color.a = amount;
        sprite.color = color;
    }
    public RaycastHit2D[] GetHitsBoxCollider(BoxCollider2D collider, GameObject ownerGameObject, LayerMask layerMask)
    {
        // Builds a rotated box from the collider's world center, the owner's z rotation and the
        // scale-corrected size. It is cast with zero direction and distance, so only objects
        // already overlapping the box are returned.
        Vector2 pos = collider.bounds.center;
        float ang = ownerGameObject.transform.rotation.eulerAngles.z;
        Vector2 size = Instance.GetBoxColliderSizeWithScale(collider, ownerGameObject);
        RaycastHit2D[] hits = Physics2D.BoxCastAll(pos, size, ang, Vector2.zero, 0, layerMask.value);
        return hits;
    }
}
