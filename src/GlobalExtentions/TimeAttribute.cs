/*
 * Marker property attribute for fields and properties, carrying no data.
 */
using System;
using UnityEngine;

namespace GlobalExtentions
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class TimeAttribute : PropertyAttribute
	{
		public TimeAttribute()
		{
		}
	}
}
