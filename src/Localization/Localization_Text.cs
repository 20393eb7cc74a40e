/*
 * Two inspector attributes for fields and properties: MultilineAttribute carries a line count and
 * HideTextAttribute carries nothing.
 */
using System;
using UnityEngine;

namespace Localization
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class MultilineAttribute : PropertyAttribute
	{
		public int Count = 1;

		public MultilineAttribute()
		{
			Count = 1;
		}

		public MultilineAttribute(int count)
		{
			// A count of 0 or below becomes 1.
			Count = Mathf.Max(count, 1);
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideTextAttribute : PropertyAttribute
	{
		public HideTextAttribute()
		{
		}
	}
}
