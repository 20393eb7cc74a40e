/*
 * Extension helpers that treat a RectTransform's edge insets as positive distances from the
 * parent's edges. Left and bottom write offsetMin, right and top write offsetMax, and the
 * horizontal edges also have tweened variants.
 */
using UnityEngine;

namespace Interfaces
{
    public static class RectTransformExtensions
    {
        public static void SetLeft(this RectTransform rt, float left)
        {
            rt.offsetMin = new Vector2(left, rt.offsetMin.y);
        }

        public static void SetRight(this RectTransform rt, float right)
        {
            // offsetMax.x grows toward the right, so an inset of 10 from the right edge is stored
            // as -10.
            rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
        }

        public static CorouTween.CTween<Vector3> DoLeft(this RectTransform rt, float left, float duration)
        {
            // The start value and the kept y are read when this method is called, not when the
            // tween later runs.
            return CorouTween.CTween.Do(rt.offsetMin, new Vector2(left, rt.offsetMin.y), duration, (Vector3 val) => rt.offsetMin = val);
        }

        public static CorouTween.CTween<Vector3> DoRight(this RectTransform rt, float right, float duration)
        {
            // As in DoLeft, the right inset is negated, so passing 10 tweens offsetMax.x toward
            // -10.
            return CorouTween.CTween.Do(rt.offsetMax, new Vector2(-right, rt.offsetMax.y), duration, (Vector3 val) => rt.offsetMax = val);
        }

        public static void SetTop(this RectTransform rt, float top)
        {
            rt.offsetMax = new Vector2(rt.offsetMax.x, -top);
        }

        public static void SetBottom(this RectTransform rt, float bottom)
        {
            rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
        }
    }
}
