/*
 * Inspector component holding a cubic curve as four points. It draws the curve with gizmos and
 * builds a CTweenBezier4 that moves this transform from its live position, so Points[0] only
 * affects the drawing.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Isometric.Extentions;

namespace CorouTween
{
	[HideMonoScript]
	public class CTweenBezier4View : CTweenView<Vector3>
	{
		[SerializeField] private int Quality = 30;
		[SerializeField, ListDrawerSettings(IsReadOnly = true, Expanded = false)] private Vector3[] Points = new Vector3[4];
		[SerializeField] private Transform SecondAnchor;
        public override CTween<Vector3> GetTween(float? time = null)
        {
			// A missing or near-zero time uses the view's Time value.
			if(!time.HasValue || time.Value.NearTo(0))
				time = Time;

			// An assigned anchor overwrites the end point on every build.
			if(SecondAnchor)
				Points[3] = SecondAnchor.position;
			
			return new CTweenBezier4((point) => transform.position = point, () => transform.position, Points[1], Points[2], Points[3], time.Value);
        }
		public void Reset()
		{
			// Resets the layout only outside play mode: one control above, one below, end ten
			// units right.
			if(Application.isPlaying)
				return;

			for (int i = 0; i < Points.Length; i++)
				Points[i] = transform.position;

			Points[1] += Vector3.right * 5f + Vector3.up * 5f;
			Points[2] += Vector3.right * 5f + Vector3.down * 5f;
			Points[3] += Vector3.right * 10f;
		}

		private void OnDrawGizmosSelected()
		{
			var step = 1/(float)Quality;

			for (float t = step; t <= 1; t += step)
			{
				var previous = CTweenBezier4.CalculateBezierPoint(t - step, Points[0], Points[1], Points[2], Points[3]);
				var current = CTweenBezier4.CalculateBezierPoint(t, Points[0], Points[1], Points[2], Points[3]);
				Gizmos.DrawLine(previous, current);
			}
		}
	}
}
