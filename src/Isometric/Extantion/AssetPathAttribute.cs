/*
 * An inspector property attribute, usable on fields and properties, that only records the Type
 * given to its constructor in the public TargetType field.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Isometric.Extantion
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    [Serializable]
    public class AssetPathAttribute : PropertyAttribute
    {
        [SerializeField]
        public Type TargetType;

        public AssetPathAttribute(Type type)
        {
            TargetType = type;
        }
    }
}
