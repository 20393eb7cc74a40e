/*
 * AnimationCurve helpers that read a curve's duration, shift and rescale its keys, and test
 * whether it is flat. Both Normilized overloads build a new key array and assign it back. They
 * therefore change the passed curve in place and return that same curve.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Isometric.Extentions
{
    public static class Curves
    {
        public static float Time(this AnimationCurve curve)
        {
            // Duration is the time of the last key; with no keys, LastOrDefault yields a default
            // Keyframe and the result is 0.
            return curve.keys.LastOrDefault().time;
        }

        public static AnimationCurve Normilized(this AnimationCurve curve, float scale)
        {
            var time = curve.Time();
            // Example: a last key at 2 and a scale of 4 give a factor of 2, so a key at 1.5 moves
            // to 3.
            var time_scale = scale / time;
            // First throws on a curve with no keys.
            var first_key = curve.keys.First().value;
            Keyframe[] new_keys = new Keyframe[curve.keys.Length];

            for (int i = 0; i < new_keys.Length; i++)
            {
                new_keys[i] = new Keyframe(curve.keys[i].time * time_scale, curve.keys[i].value - first_key, curve.keys[i].inTangent, curve.keys[i].outTangent);
            }

            // The keys property returns a copy, so assigning the new array is what actually
            // updates the curve.
            curve.keys = new_keys;
            return curve;
        }

        public static AnimationCurve Normilized(this AnimationCurve curve)
        {
            // Values are shifted so the first key sits at 0; for example, values 3 and 5 become 0
            // and 2. Tangents are kept unchanged.
            var first_key = curve.keys.FirstOrDefault().value;
            Keyframe[] new_keys = new Keyframe[curve.keys.Length];

            for (int i = 0; i < new_keys.Length; i++)
            {
                new_keys[i] = new Keyframe(curve.keys[i].time, curve.keys[i].value - first_key, curve.keys[i].inTangent, curve.keys[i].outTangent);
            }

            curve.keys = new_keys;
            return curve;
        }

        public static bool IsLinearAndPlane(this AnimationCurve curve)
        {
            if (curve.keys.Length <= 1) return true;

            var first_key = curve.keys.FirstOrDefault().value;

            foreach (var key in curve.keys)
            {
                // The tolerance is Mathf.Epsilon, the smallest positive float, so almost any
                // difference makes the curve not flat. Only values are compared, not tangents.
                if (Math.Abs(key.value - first_key) > Mathf.Epsilon)
                    return false;
            }

            return true;
        }
    }
}
