// Stand-in for DOTween's shortcut extensions (DG.Tweening): tweens started straight from a Transform,
// RectTransform or UI Image.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens of a Transform.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 startValue = Vector3.zero;
            return new Tweener(target, duration, () => startValue = target.position,
                t => target.position = Lerp(startValue, endValue, t, snapping));
        }

        /// <summary>
        /// Moves only the y of the position; x and z stay as they are meanwhile.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float startValue = 0f;
            return new Tweener(target, duration, () => startValue = target.position.y, t =>
            {
                Vector3 position = target.position;
                position.y = Lerp(startValue, endValue, t, snapping);
                target.position = position;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 startValue = Vector3.zero;
            return new Tweener(target, duration, () => startValue = target.localPosition,
                t => target.localPosition = Lerp(startValue, endValue, t, snapping));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 startValue = Vector3.zero;
            return new Tweener(target, duration, () => startValue = target.localScale,
                t => target.localScale = Lerp(startValue, endValue, t, false));
        }

        /// <summary>
        /// Scales all three axes to the same end value.
        /// </summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Swings the scale by punch and back, vibrato times, each swing weaker, ending on the scale
        /// it started from. Elasticity 1 swings as far past the start as towards punch, 0 not at all.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 startValue = Vector3.zero;
            return new Tweener(target, duration, () => startValue = target.localScale, t =>
            {
                float swing = (float)System.Math.Sin(t * vibrato * System.Math.PI);
                if (swing < 0f)
                {
                    swing *= elasticity;
                }
                target.localScale = startValue + punch * (swing * (1f - t));
            });
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t, bool snapping)
        {
            return new Vector3(Lerp(a.x, b.x, t, snapping), Lerp(a.y, b.y, t, snapping), Lerp(a.z, b.z, t, snapping));
        }

        /// <summary>
        /// The value at progress t from a to b, rounded to a whole number when snapping.
        /// </summary>
        internal static float Lerp(float a, float b, float t, bool snapping)
        {
            float value = a + (b - a) * t;
            return snapping ? (float)System.Math.Round(value) : value;
        }
    }

    /// <summary>
    /// Tweens of UI elements.
    /// </summary>
    public static class ShortcutExtensions46
    {
        /// <summary>
        /// Moves only the y of the anchored position; x stays as it is meanwhile.
        /// </summary>
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float startValue = 0f;
            return new Tweener(target, duration, () => startValue = target.anchoredPosition.y, t =>
            {
                Vector2 position = target.anchoredPosition;
                position.y = ShortcutExtensions.Lerp(startValue, endValue, t, snapping);
                target.anchoredPosition = position;
            });
        }

        /// <summary>
        /// Fades the alpha of the image's colour.
        /// </summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float startValue = 0f;
            return new Tweener(target, duration, () => startValue = target.color.a, t =>
            {
                Color color = target.color;
                color.a = ShortcutExtensions.Lerp(startValue, endValue, t, false);
                target.color = color;
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float startValue = 0f;
            return new Tweener(target, duration, () => startValue = target.fillAmount,
                t => target.fillAmount = ShortcutExtensions.Lerp(startValue, endValue, t, false));
        }
    }
}
