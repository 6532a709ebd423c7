using System.Collections;
using UnityEngine;

/// <summary>
/// Area left on the ground that affects whatever is inside its circle every affectRate seconds
/// for duration seconds, then hides. Subclasses decide what the effect is.
/// </summary>
public class RangeAffect : MonoBehaviour
{
    public float radius;
    public float damage;
    public float duration;
    public float affectRate;
    public Vector2 offset;
    public LayerMask layerMask;

    public void Init(float radius, float damage, float duration, float affectRate, Vector2 offset, LayerMask layerMask)
    {
        this.radius = radius;
        this.damage = damage;
        this.duration = duration;
        this.affectRate = affectRate;
        this.offset = offset;
        this.layerMask = layerMask;
    }

    public virtual void StartAffect()
    {
        StartCoroutine(IE_Affect());
    }

    /// <summary>
    /// Ticks at 0, affectRate, 2 × affectRate ... while below duration, e.g. 6 ticks for 3 s at
    /// 0.5 s.
    /// </summary>
    private IEnumerator IE_Affect()
    {
        float elapsedTime = 0;

        while (elapsedTime < duration)
        {
            // A zero-length circle cast, used as an overlap test.
            Vector2 center = gameObject.transform.position + (Vector3) offset;
            var hits = Physics2D.CircleCastAll(center, radius, Vector2.zero, 0, layerMask.value);

            if (hits.Length > 0)
            {
                Handle_Affect(hits);
            }

            yield return new WaitForSeconds(affectRate);
            elapsedTime += affectRate;
        }

        Hide();
    }

    protected virtual void Hide()
    {
    }

    protected virtual void Handle_Affect(RaycastHit2D[] hits)
    {
    }
}
