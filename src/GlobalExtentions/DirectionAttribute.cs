/*
 * Marks fields or properties so that a Unity property drawer can match them.
 */
using System;

using UnityEngine;

namespace GlobalExtentions
{       
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DirectionAttribute : PropertyAttribute { }    
}
