// Stand-in for DOTween's Tween and Tweener: a value interpolated over the engine's frames in scaled time.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal bool isSpeedBased;
        internal TweenCallback onComplete;
        internal int createdFrame;
        internal bool isActive = true;
        internal bool isComplete;

        double elapsed; // double, so that 60 steps of 1/60 s add up to a full second
        bool started;

        // Captures the start values; returns the distance to cover (read by SetSpeedBased).
        protected abstract float Startup();

        // Sets the tweened value at the eased progress 0..1.
        protected abstract void Apply(float progress);

        // Advances by dt seconds; a tween whose target was destroyed is killed silently.
        internal void Step(float dt)
        {
            if (target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                Kill();
                return;
            }
            Start();
            elapsed += dt;
            if (elapsed >= duration - 1e-5)
            {
                Complete();
            }
            else
            {
                Apply(Evaluate((float)(elapsed / duration)));
            }
        }

        // Jumps to the end value and fires OnComplete once.
        internal void Complete()
        {
            if (!isActive)
            {
                return;
            }
            Start();
            Apply(1f);
            Kill();
            isComplete = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal void Kill()
        {
            isActive = false;
            TweenManager.Remove(this);
        }

        void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            float distance = Startup();
            if (isSpeedBased)
            {
                // The duration was given as units per second.
                duration = duration > 0f ? distance / duration : 0f;
            }
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                default:
                    return t * (2f - t); // OutQuad
            }
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<float> startup;
        readonly Action<float> apply;

        Tweener(object target, float duration, Func<float> startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        protected override float Startup()
        {
            return startup();
        }

        protected override void Apply(float progress)
        {
            apply(progress);
        }

        // Starts a tween on the next frame; a 0-duration tween snaps to its end value at once.
        internal static Tweener Create(object target, float duration, Func<float> startup, Action<float> apply)
        {
            var tweener = new Tweener(target, duration, startup, apply);
            if (duration <= 0f)
            {
                tweener.Complete();
            }
            else
            {
                TweenManager.Add(tweener);
            }
            return tweener;
        }
    }
}
