/*
 * Moves a Vector3 along a quadratic Bezier curve from the target's position when the tween starts,
 * through one control point, to the goal. CurrentValue eases the progress and then evaluates the
 * curve. The static helpers evaluate or sample any such curve. Length and InterpolatedLength
 * measure the curve using the live start getter.
 */
using UnityEngine;
using Isometric.Extentions;

namespace CorouTween
{
	public class CTweenBezier3 : CTween<Vector3>
	{
		private Vector3 P0;
		private Vector3 Control;
		private Vector3 Goal;

		private System.Func<Vector3> P0Getter = () => Vector3.zero;

		public CTweenBezier3(System.Action<Vector3> setter, System.Func<Vector3> start, Vector3 control, Vector3 goal, float duration) : base(start, setter, goal, duration)
		{
			P0Getter = start;
			Control = control;
			Goal = goal;
		}

        /// <summary>
        /// The start point is read when the tween begins, not when it is built.
        /// </summary>
        protected override void Start()
        {
            P0 = P0Getter();
        }
        protected override Vector3 CurrentValue(float percent)
		{
			return CalculateBezierPoint(EaseMethod.Invoke(percent), P0, Control, Goal);
		}

		/// <summary>
		/// At t = 0.5 this returns 0.25 start + 0.5 control + 0.25 goal.
		/// </summary>
		public static Vector3 CalculateBezierPoint (float t, Vector3 start, Vector3 control, Vector3 goal)
		{
			float u = 1 - t;
			float tt = t * t;
			float uu = u * u;
			return ((uu * start) + (2 * t * u * control)) + (tt * goal);
		}

		/// <summary>
		/// Quality is raised to at least 2, so quality - 1 is never zero; quality 3 samples t = 0,
		/// 0.5 and 1.
		/// </summary>
		public static Vector3[] GetBezierPath(int quality, Vector3 start, Vector3 control, Vector3 goal)
		{
			quality = Mathf.Max(2, quality);
			var path = new Vector3[quality];

			for (int i = 0; i < quality; i++)
			{
				path[i] = CalculateBezierPoint((1f/(quality - 1)) * i, start, control, goal);	
			}

			return path;
		}

		/// <summary>
		/// Closed-form arc length. Coinciding points return straight distances, and a near-zero c2
		/// means uniform straight motion, whose length is twice c1.
		/// </summary>
		public double Length
		{
			get
			{
				if (P0Getter() == Goal)
				{
					if (P0Getter() == Control)
						return 0;
					else
						return (P0Getter() - Control).magnitude;
				}

				if (Control == P0Getter() || Control == Goal)
					return (P0Getter() - Goal).magnitude;

				Vector3 c1 = Control - P0Getter();
				Vector3 c2 = P0Getter() - 2 * Control + Goal;
				if (!c2.magnitude.NearTo(0f))
				{
					float a = 4.0f * Vector3.Dot(c2, c2);
					float b = 8.0f * Vector3.Dot(c1, c2);
					float c = 4.0f * Vector3.Dot(c1, c1);
					float d = 4 * c * a - b * b;
					float e = 2 * a + b;
					float f = a + b + c;
					float g = 0.25f / a * (e * Mathf.Sqrt(f) - b * Mathf.Sqrt(c));

					if (d.NearTo(0f))
						return g;
					else
					{
						double h = d / (8 * Mathf.Pow(a, 1.5f)) * (Mathf.Log(2 * Mathf.Sqrt(a * f) + e) - Mathf.Log(2 * Mathf.Sqrt(a * c) + b));
						return g + h;
					}
				}
				return 2.0 * c1.magnitude;
			}
		}


		public float InterpolatedLength
		{
			get
			{
				if (P0Getter() == Goal)
				{
					if (P0Getter() == Control)
						return 0;
					else
						return (P0Getter() - Control).magnitude;
				}

				if (Control == P0Getter() || Control == Goal)
					return (P0Getter() - Goal).magnitude;

				// The step is 0.01 divided by the start-to-goal distance: a distance of 2 gives
				// 0.005, about 200 chords.
				var step = 0.01f/(Goal - P0Getter()).magnitude;
				float total = 0;

				for (float t = step; t < 1d; t+=step)
				{
					total += (CalculateBezierPoint(t - step, P0Getter(), Control, Goal) - CalculateBezierPoint(t, P0Getter(), Control, Goal)).magnitude;
				}

				return total;
			}
		}
	}
}
