/*
 * Serializable float interval whose Contains is inclusive at both ends, so Range(0, 1) contains 1,
 * and whose Clamp pins a value into it with Mathf.Clamp.
 */
using System;
using UnityEngine;

namespace GlobalExtentions
{
	[Serializable]
	public struct Range
	{
		public float Min, Max;

		public Range(float min, float max)
		{
			Min = min;
			Max = max;
		}
		
		public void SetMin(float value)
		{
			Min = value;
		}
		
		public void SetMax(float value)
		{
			Max = value;
		}

		public bool Contains(float value)
		{
			return Min <= value && value <= Max;
		}

		public float Clamp(float value)
		{
			return Mathf.Clamp(value, Min, Max);
		}
	}
}
