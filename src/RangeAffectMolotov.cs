/*
 * A fire area that, on each affect tick, damages and slows the enemies hit by its raycasts, and
 * returns its object to SpawnerManager when hidden.
 */
using UnityEngine;

public class RangeAffectMolotov : RangeAffect
{
    private float damagePerRate;

    private float speedDownPercent = 0.7f;
    public float SpeedDownPercent
    {
        get
        {
            return speedDownPercent;
        }

        set
        {
            speedDownPercent = value;
        }
    }

    public override void StartAffect()
    {
        // Spreads the total damage across ticks: damage 100, duration 5 and affectRate 0.5 give
        // 100 / 10 = 10 per call. It is computed before base.StartAffect runs.
        damagePerRate = this.damage / (this.duration / this.affectRate);
        base.StartAffect();
    }

    protected override void Hide()
    {
        base.Hide();
        SpawnerManager.Instance.Destroy(this.gameObject);
    }

    protected override void Handle_Affect(RaycastHit2D[] hits)
    {
        CommonHelper.Instance.DoDamageRaycastHits(hits, this.damagePerRate, DamagedByType.Flame);
        CommonHelper.Instance.SlowDownEnemys(hits, this.SpeedDownPercent);
    }
}
