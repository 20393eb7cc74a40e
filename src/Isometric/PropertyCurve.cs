/*
 * Describes an animation curve tied to a named property and how its values combine with others:
 * added, overriding or multiplied. Both constructors default to Addition, and the parameterless
 * one leaves the curve null.
 */
using UnityEngine;

namespace Isometric
{
    [System.Serializable]
    public class PropertyCurve
    {
        public string PropertyName;
        [SerializeField] public AnimationCurve Curve;

        public enum ValueCombineType { Addition, Override, Multiply }
        public ValueCombineType ValueCombine;

        public PropertyCurve()
        {
            this.Curve = null;
            this.PropertyName = string.Empty;
            ValueCombine = ValueCombineType.Addition;
        }
        public PropertyCurve(AnimationCurve curve, string name)
        {
            this.Curve = curve;
            this.PropertyName = name;
            ValueCombine = ValueCombineType.Addition;
        }
    }
}
