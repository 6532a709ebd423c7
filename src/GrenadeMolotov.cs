/*
 * Fire grenade. When the mover finishes it explodes, then spawns an area effect at the landing
 * point. The effect is given the grenade's radius, damage, duration, rate, collider offset, layer
 * mask and slow-down percent. HandleHits is empty, so the explosion's own hits are not acted on
 * here.
 */
using UnityEngine;
using DG.Tweening;

public class GrenadeMolotov : BaseGrenade
{
    [Header("GrenadeMolotov")]
    public GameObject rangeAffectPrefab;
    /// <summary>
    /// Passed to the area effect as its SpeedDownPercent.
    /// </summary>
    public float speedDownPercent = 0.7f;


    protected override void Awake()
    {
        base.Awake();
        grenadeType = ITEM_TYPE.FIRE_GRENADE;
    }

    protected override void Move()
    {
        mover.OnCompleteMoving = OnCompleteMoving;
        mover.Move();
    }

    private void OnCompleteMoving(Vector2 endPosition)
    {
        DoExplosive();
        // The landing point reported by the mover becomes the position of the area effect.
        SpawnRangeAffect(endPosition);
    }

    private void SpawnRangeAffect(Vector2 position)
    {
        var itemObj = SpawnerManager.Instance.Instantiate(rangeAffectPrefab);
        itemObj.transform.position = position;
        RangeAffectMolotov itemObject = itemObj.GetComponent<RangeAffectMolotov>();
        itemObject.Init(radius, damage, affectDuration, affectRate, colliderOffset, layerMaskCollider);
        // Set before StartAffect so the effect begins with this slow-down value.
        itemObject.SpeedDownPercent = speedDownPercent;
        itemObject.StartAffect();
    }

    protected override void HandleHits(RaycastHit2D[] hits)
    {
    }

    protected override void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
