/*
 * Tweens a Vector3 with unclamped interpolation, so eases that exceed 1 overshoot the goal.
 */
using UnityEngine;

namespace CorouTween
{
	public class CTweenVector3 : CTween<Vector3>
	{
		public CTweenVector3(System.Func<Vector3> get, System.Action<Vector3> set, Vector3 target, float duration) : base(
			get, set, target, duration)
		{
		}

		protected override Vector3 CurrentValue(float percent)
		{
			return Vector3.LerpUnclamped(StartValue, GoalValue, EaseMethod.Invoke(percent));
		}
	}
}
