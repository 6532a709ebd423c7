/*
 * Animates a floating text along one randomly chosen PathEx waypoint path using a DOTween
 * CatmullRom path tween. When the path ends it fades the alpha to 0 and deactivates the object so
 * it can be spawned again. Execute restores full alpha first because an earlier run left it faded.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace KnockerGame
{
    public class HUDText : MonoBehaviour
    {
        public PathEx[] pathExs;
        public float duration;
        public float fadeOutDuration;
        public Ease easeType;

        TextMeshPro textMeshPro;

        public bool overrideCommonSettings;

        void OnEnable()
        {
            textMeshPro = GetComponent<TextMeshPro>();
        }

        public void Execute()
        {
            // The integer Random.Range excludes its upper bound, so any path can be chosen;
            // pathExs needs at least one entry.
            int index = Random.Range(0, pathExs.Length);
            Vector3[] wps = pathExs[index].GetWps();

            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            Color color = textMeshPro.color;
            color.a = 1f;
            textMeshPro.color = color;
            transform.DOPath(wps, duration, PathType.CatmullRom).SetEase(easeType).OnComplete(() =>
            {
                // The captured color is reused as the fade target with alpha 0, keeping the text's
                // RGB unchanged.
                color.a = 0f;
                textMeshPro.DOColor(color, fadeOutDuration).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                }); //fade out
            });
        }
    }
}
