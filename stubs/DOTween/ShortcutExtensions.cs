// Stand-in for DOTween's shortcut extensions: starts tweens on transforms, UI alpha and text colour.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Unlike DOTween's DOMove, which also takes an optional snapping flag that rounds
        /// positions to whole values, this stub has no such flag and moves by fractional amounts.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Tweener.Create(target, duration,
                () => { start = target.position; return Vector3.Distance(start, endValue); },
                p => target.position = start + (endValue - start) * p);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Tweener.Create(target, duration,
                () => { start = target.localScale; return Vector3.Distance(start, endValue); },
                p => target.localScale = start + (endValue - start) * p);
        }

        // Moves from the current position through every waypoint at an even pace along the path.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            Path curve = null;
            return Tweener.Create(target, duration,
                () => { curve = new Path(pathType, pathMode, target.position, path); return curve.length; },
                p => target.position = curve.GetPoint(p));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0f;
            return Tweener.Create(target, duration,
                () => { start = target.alpha; return Mathf.Abs(endValue - start); },
                p => target.alpha = start + (endValue - start) * p);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float start = 0f;
            return Tweener.Create(target, duration,
                () => { start = target.color.a; return Mathf.Abs(endValue - start); },
                p =>
                {
                    Color color = target.color;
                    color.a = start + (endValue - start) * p;
                    target.color = color;
                });
        }

        public static Tweener DOColor(this TMP_Text target, Color endValue, float duration)
        {
            Color start = Color.white;
            // Reports a distance of 0, so after SetSpeedBased this tween's duration becomes 0 and
            // it jumps to its end colour on its first step, unlike DOTween, where a speed-based
            // colour tween still runs over time.
            return Tweener.Create(target, duration,
                () => { start = target.color; return 0f; },
                p => target.color = start + (endValue - start) * p);
        }

        // Kills the tweens on this target; with complete, each first jumps to its end and fires OnComplete.
        public static int DOKill(this Component target, bool complete = false)
        {
            var tweens = TweenManager.TweensOf(target);
            foreach (Tween tween in tweens)
            {
                if (complete)
                {
                    tween.Complete();
                }
                else
                {
                    tween.Kill();
                }
            }
            return tweens.Count;
        }
    }
}
