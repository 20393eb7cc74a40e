/*
 * Inspector component that stores a quadratic curve as three points, draws it with gizmos and
 * builds a CTweenBezier3 that moves a transform along it. Points[0] only affects the drawing,
 * because the tween starts from the transform's position.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Isometric.Extentions;

namespace CorouTween
{
	[HideMonoScript]
	public class CTweenBezier3View : CTweenView<Vector3>
	{
		[SerializeField] private int Quality = 30;
		[SerializeField] private Transform SecondAnchor;
		[SerializeField, ListDrawerSettings(IsReadOnly = true, Expanded = false)] private Vector3[] Points = new Vector3[3];
		public Vector3 this[int index]
        {
			get {
				// Out-of-range indexes read default and ignore writes.
				return Points.ValidateIndex(index) ? Points[index] : default;
			}
			set {
				if(Points.ValidateIndex(index))
					Points[index] = value;
			}
        }
        public CTween<Vector3> GetTween(Transform t, float? time = null)
        {
			// A missing or near-zero time falls back to the view's Time value.
			if(!time.HasValue || time.Value.NearTo(0))
				time = Time;

			// An assigned anchor overwrites the end point on every build.
			if(SecondAnchor)
				Points[2] = SecondAnchor.position;
			
			return new CTweenBezier3((point) => t.position = point, () => t.position, Points[1], Points[2], time.Value);
        }
        public override CTween<Vector3> GetTween(float? time = null) => GetTween(transform, time);

		public void Reset()
        {
			// Lays out a default arc only outside play mode: control up and right, end ten units
			// right.
			if(Application.isPlaying)
				return;

			for (int i = 0; i < Points.Length; i++)
				Points[i] = transform.position;

			Points[1] += Vector3.right * 5f + Vector3.up * 5f;
			Points[2] += Vector3.right * 10f;
        }

		private void OnDrawGizmosSelected()
		{
			// Quality sets the segment count, so 30 gives steps of 1/30.
			var step = 1/(float)Quality;

			for (float t = step; t <= 1; t += step)
			{
				var previous = CTweenBezier3.CalculateBezierPoint(t - step, Points[0], Points[1], Points[2]);
				var current = CTweenBezier3.CalculateBezierPoint(t, Points[0], Points[1], Points[2]);
				Gizmos.DrawLine(previous, current);
			}
		}
	}
}
