// Stand-in for DOTween's chained tween settings.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        // The duration given to the tween is then read as units per second.
        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            t.isSpeedBased = true;
            return t;
        }

        // Fires once when the tween ends; at once for a tween that already ended (0 duration).
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            if (t.isComplete && action != null)
            {
                action();
            }
            return t;
        }
    }
}
