/*
 * Moves a Vector3 along a cubic Bezier curve from the target's position when the tween starts,
 * through two control points, to the goal. CurrentValue eases the progress before evaluating the
 * curve, and the static helpers evaluate or sample any cubic curve.
 */
using UnityEngine;

namespace CorouTween
{
	public class CTweenBezier4 : CTween<Vector3>
	{
		private Vector3 StartP;
		private Vector3 Control0;
		private Vector3 Control1;
		private Vector3 Goal;

		private System.Func<Vector3> P0Getter = () => Vector3.zero;

		public CTweenBezier4(System.Action<Vector3> setter, System.Func<Vector3> start, Vector3 control0, Vector3 control1, Vector3 goal, float duration) : base(start, setter, goal, duration)
		{
			P0Getter = start;
			Control0 = control0;
			Control1 = control1;
			Goal = goal;
		}

		protected override void Start()
		{
			StartP = P0Getter.Invoke();
		}
		protected override Vector3 CurrentValue(float percent)
		{
			return CalculateBezierPoint(EaseMethod.Invoke(percent), StartP, Control0, Control1, Goal);
		}

		/// <summary>
		/// At t = 0.5 the four weights are 0.125, 0.375, 0.375 and 0.125.
		/// </summary>
		public static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
		{
			float u = 1 - t;
			float tt = t * t;
			float ttt = tt * t;

			return (u * u * u) * p0 +
					3f * (u * u) * t * p1 +
					3f * (tt) * u * p2 +
					ttt * p3;
		}

		public static Vector3[] GetBezierPath(int quality, Vector3 start, Vector3 control0, Vector3 control1, Vector3 goal) 
		{
			// Raised to at least 2, so the divisor quality - 1 is never zero.
			quality = Mathf.Max(2, quality);
			var path = new Vector3[quality];

			for (int i = 0; i < quality; i++)
			{
				path[i] = CalculateBezierPoint((1f/(quality - 1)) * i, start, control0, control1, goal);	
			}

			return path;
		}
	}
}
