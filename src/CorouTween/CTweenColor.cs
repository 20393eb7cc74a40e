/*
 * Tweens a Color with unclamped interpolation, so eased values past 1 overshoot the goal colour.
 */
using System;
using UnityEngine;

namespace CorouTween
{
	public class CTweenColor : CTween<Color>
	{
		public CTweenColor(Func<Color> getter, Action<Color> setter, Color value, float duration) : base(
			getter, setter, value, duration)
		{
		}

        protected override Color CurrentValue(float percent) => Color.LerpUnclamped(StartValue, GoalValue, EaseMethod.Invoke(percent));
	}
}
