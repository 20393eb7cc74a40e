using UnityEngine;

namespace CorouTween
{
	public class CTweenVector3 : CTween<Vector3>
	{
		public CTweenVector3(System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 value, float duration) : base(
			getter, setter, value, duration)
		{
		}

		protected override Vector3 CurrentValue(float percent)
		{
			return Vector3.LerpUnclamped(StartValue, GoalValue, EaseMethod.Invoke(percent));
		}
	}
}
