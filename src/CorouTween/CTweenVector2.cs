/*
 * Tweens a Vector2 with unclamped interpolation, so eases that exceed 1 carry the value past the
 * goal.
 */
using UnityEngine;

namespace CorouTween
{
	public class CTweenVector2 : CTween<Vector2>
	{
		public CTweenVector2(System.Func<Vector2> getter, System.Action<Vector2> setter, Vector2 value, float duration) : base(
			getter, setter, value, duration)
		{
		}

		protected override Vector2 CurrentValue(float percent)
		{
			return Vector2.LerpUnclamped(StartValue, GoalValue, EaseMethod.Invoke(percent));
		}
	}
}
