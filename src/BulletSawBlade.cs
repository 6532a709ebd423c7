using UnityEngine;

/// <summary>
/// Saw blade that flies straight like BulletCritical. The blade the gun fires splits on its first
/// enemy hit into totalChildCreate child blades fanned around its direction; child blades never
/// split.
/// </summary>
public class BulletSawBlade : BulletCritical
{
    [Header("Bullet saw blade")]
    public GameObject childBladePrefab;
    public float childSpreadAngle = 30f;

    [HideInInspector] public int totalChildCreate;
    [HideInInspector] public bool IsCreateChildBlade;

    protected override void OnHitDamageableCollider(RaycastHit2D hit)
    {
        // The children are made before the hit is handled, because the hit may send this blade
        // back to the pool, where a child could pick it up again.
        if (IsCreateChildBlade && !enemyHitedIds.Contains(hit.collider.GetInstanceID()))
        {
            CreateChildBlades(hit.collider.GetInstanceID());
        }

        base.OnHitDamageableCollider(hit);
    }

    /// <summary>
    /// Children start here with this blade's attributes and skip the enemy that made the split.
    /// Three children with a spread of 30 fly at -30, 0 and +30 degrees from this blade.
    /// </summary>
    private void CreateChildBlades(int hitColliderId)
    {
        IsCreateChildBlade = false;

        Vector3 position = transform.position;
        float angleZ = transform.eulerAngles.z;
        Vector2 direction = moveDirection;

        for (int i = 0; i < totalChildCreate; i++)
        {
            float angle = 0;
            if (totalChildCreate > 1)
            {
                angle = Mathf.Lerp(-childSpreadAngle, childSpreadAngle, (float)i / (totalChildCreate - 1));
            }

            GameObject child = SpawnerManager.Instance.Instantiate(childBladePrefab);
            child.transform.position = position;
            child.transform.rotation = Quaternion.Euler(0, 0, angleZ + angle);

            BulletSawBlade childBlade = child.GetComponent<BulletSawBlade>();
            childBlade.IsCreateChildBlade = false;
            childBlade.totalChildCreate = 0;
            childBlade.enemyHitedIds.Add(hitColliderId);
            childBlade.SetMoveDirection(Quaternion.Euler(0, 0, angle) * direction);
            childBlade.SetAttributes(damage, speed, shootThroughMax, criticalMulti, criticalChance, layerMaskCollider);
            childBlade.Active();
        }
    }
}
