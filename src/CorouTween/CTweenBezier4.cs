using UnityEngine;

namespace CorouTween
{
	public class CTweenBezier4 : CTween<Vector3>
	{
		private Vector3 StartP;
		private Vector3 Control0;
		private Vector3 Control2;
		private Vector3 Goal;

		private System.Func<Vector3> P0Getter = () => Vector3.zero;

		public CTweenBezier4(System.Action<Vector3> setter, System.Func<Vector3> start, Vector3 control0, Vector3 control1, Vector3 goal, float duration) : base(start, setter, goal, duration)
		{
			P0Getter = start;
			Control0 = control0;
			Control2 = control1;
			Goal = goal;
		}

		protected override void Start()
		{
			StartP = P0Getter.Invoke();
		}
		protected override Vector3 CurrentValue(float percent)
		{
			return CalculateBezierPoint(EaseMethod.Invoke(percent), StartP, Control0, Control2, Goal);
		}

		public static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
		{
			float u = 1 - t;
			float td = t * t;
			float tri = td * t;

			Vector3 point = (u * u * u) * p0 +
					3f * (u * u) * t * p1 +
					3f * (td) * u * p2 +
					tri * p3;

			return point;
		}

		public static Vector3[] GetBezierPath(int quality, Vector3 start, Vector3 control0, Vector3 control1, Vector3 goal) 
		{
			quality = Mathf.Max(2, quality);
			var arr = new Vector3[quality];

			for (int i = 0; i < quality; i++)
			{
				arr[i] = CalculateBezierPoint((1f/(quality - 1)) * i, start, control0, control1, goal);	
			}

			return arr;
		}
	}
}
