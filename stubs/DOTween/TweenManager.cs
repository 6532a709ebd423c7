// Stand-in for DOTween's tween runner: advances the active tweens once per engine frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool subscribed;

        internal static void Add(Tween tween)
        {
            if (!subscribed)
            {
                subscribed = true;
                Engine.FrameUpdated += Update;
                Engine.Resetting += Clear;
            }
            // A tween starts moving on the frame after the one it was made in, as WaitForSeconds.
            tween.createdFrame = Time.frameCount;
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        internal static List<Tween> TweensOf(object target)
        {
            return tweens.FindAll(t => t.target == target);
        }

        static void Update()
        {
            // A copy, since callbacks may start or kill tweens.
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.isActive && tween.createdFrame != Time.frameCount)
                {
                    tween.Step(Time.deltaTime);
                }
            }
        }

        static void Clear()
        {
            foreach (Tween tween in tweens)
            {
                tween.isActive = false;
            }
            tweens.Clear();
            Engine.FrameUpdated -= Update;
            Engine.Resetting -= Clear;
            subscribed = false;
        }
    }
}
