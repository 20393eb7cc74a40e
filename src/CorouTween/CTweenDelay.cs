/*
 * Waits for a duration without changing anything: the getter and goal are zero and the setter
 * discards its value.
 */
using UnityEngine;

namespace CorouTween
{
	public class CTweenDelay : CTween<float>
	{
		public CTweenDelay(float duration) : base(()=>0, (val)=>val = 0, 0, duration)
		{
			
		}

		protected override float CurrentValue(float percent)
		{
			return Mathf.Lerp(0, m_Duration, Timer);
		}
	}
}
