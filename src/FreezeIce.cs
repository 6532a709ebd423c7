using System.Collections;
using UnityEngine;

/// <summary>
/// Ice block drawn over a frozen enemy. It returns itself to the pool when the freeze ends or when
/// it is broken early.
/// </summary>
public class FreezeIce : MonoBehaviour
{
    private IEnumerator coroutineFreeze;

    public void SetSortingLayer(int sortingOrder)
    {
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
        {
            spriteRenderer.sortingOrder = sortingOrder;
        }
    }

    public void StartFreeze(float duration)
    {
        if (coroutineFreeze != null)
        {
            StopCoroutine(coroutineFreeze);
        }

        coroutineFreeze = IE_Freeze(duration);
        StartCoroutine(coroutineFreeze);
    }

    private IEnumerator IE_Freeze(float duration)
    {
        yield return new WaitForSeconds(duration);
        Recycle();
    }

    /// <summary>
    /// Ends the freeze at once. Ice that is already back in the pool is left alone, so it is never
    /// recycled twice.
    /// </summary>
    public void DoBroken()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        Recycle();
    }

    private void Recycle()
    {
        if (coroutineFreeze != null)
        {
            StopCoroutine(coroutineFreeze);
            coroutineFreeze = null;
        }

        SpawnerManager.Instance.Destroy(gameObject);
    }
}
