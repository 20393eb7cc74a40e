/*
 * Tweens an angle the shortest way round the circle; LerpAngle clamps the eased value.
 */
using System;
using Isometric.Extentions;
using UnityEngine;

namespace CorouTween
{
	public class CTweenAngle : CTween<float>
	{
		public CTweenAngle(Func<float> getter, Action<float> setter, float value, float duration) : base(
			getter, setter, value, duration)
		{
		}

		protected override void Start()
		{
			base.Start();

			// A NaN duration becomes the distance divided by 360: 90 degrees apart gives 0.25.
			if (float.IsNaN(m_Duration))
				this.m_Duration = Isometric.Extentions.Math.Abs(Mathf.DeltaAngle(StartValue, GoalValue)) / 360f;
		}

		protected override float CurrentValue(float percent)
		{
			return Mathf.LerpAngle(StartValue, GoalValue, EaseMethod.Invoke(percent));
		}
	}
}
