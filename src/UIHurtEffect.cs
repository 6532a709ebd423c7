using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Red screen overlay flashed when the player is hurt: it appears at maxAlpha and fades out over
/// fadeDuration. A new hit restarts the flash.
/// </summary>
public class UIHurtEffect : MonoBehaviour
{
    public Image hurtImage;
    public float maxAlpha = 0.6f;
    public float fadeDuration = 0.5f;

    private IEnumerator coroutineEffect;

    public void DoEffect()
    {
        if (coroutineEffect != null)
        {
            StopCoroutine(coroutineEffect);
        }

        coroutineEffect = IE_DoEffect();
        StartCoroutine(coroutineEffect);
    }

    private IEnumerator IE_DoEffect()
    {
        float elapsedTime = 0;

        while (elapsedTime < fadeDuration)
        {
            SetAlpha(maxAlpha * (1 - elapsedTime / fadeDuration));
            yield return null;
            elapsedTime += Time.deltaTime;
        }

        SetAlpha(0);
    }

    private void SetAlpha(float alpha)
    {
        Color color = hurtImage.color;
        color.a = alpha;
        hurtImage.color = color;
    }
}
