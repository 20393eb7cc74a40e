/*
 * Tweens a rotation with Quaternion.LerpUnclamped, which interpolates components and normalizes
 * the result instead of using spherical interpolation.
 */
using System;
using UnityEngine;

namespace CorouTween
{
	public class CTweenQuaternion : CTween<Quaternion>
	{
		public CTweenQuaternion(Func<Quaternion> getter, Action<Quaternion> setter, Quaternion value, float duration) : base(
			getter, setter, value, duration)
		{
		}

        protected override Quaternion CurrentValue(float percent)
        {
			return Quaternion.LerpUnclamped(StartValue, GoalValue, EaseMethod.Invoke(percent));
		}
	}
}
