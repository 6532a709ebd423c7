using System.Collections;
using UnityEngine;

/// <summary>
/// One armour piece in front of the player (normal, weak or broken). The player shows one at a
/// time; a hit tints the shown piece red for a moment.
/// </summary>
public class PlayerBarie : MonoBehaviour
{
    public Color takeDamageColor = Color.red;
    public float takeDamageColorDuration = 0.2f;

    private IEnumerator coroutineTakeDamageColor;

    /// <summary>
    /// Restarted on every hit, so the tint lasts takeDamageColorDuration after the latest one.
    /// </summary>
    public void ShowBarieTakeDamageColor()
    {
        if (coroutineTakeDamageColor != null)
        {
            StopCoroutine(coroutineTakeDamageColor);
        }

        coroutineTakeDamageColor = IE_DoTakeDamageColor();
        StartCoroutine(coroutineTakeDamageColor);
    }

    private IEnumerator IE_DoTakeDamageColor()
    {
        SetColor(takeDamageColor);
        yield return new WaitForSeconds(takeDamageColorDuration);
        SetColor(Color.white);
    }

    /// <summary>
    /// Back to the untinted look; the player calls it each time it shows this piece.
    /// </summary>
    public void ResetBarie()
    {
        if (coroutineTakeDamageColor != null)
        {
            StopCoroutine(coroutineTakeDamageColor);
            coroutineTakeDamageColor = null;
        }

        SetColor(Color.white);
    }

    private void SetColor(Color color)
    {
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
        {
            spriteRenderer.color = color;
        }
    }
}
