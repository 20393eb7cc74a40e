/*
 * An argument-free marker property attribute for fields and properties that holds no data.
 */
using System;
using UnityEngine;

namespace Isometric.Extentions
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class AlignmentAttribute : PropertyAttribute
    {
        public AlignmentAttribute(){}
    }
}
