using System;
using UnityEngine;

namespace CorouTween
{
	[Serializable]
	public class CTweenFloat : CTween<float>
	{
	    public CTweenFloat(Func<float> getter, Action<float> setter, float value, float duration) : base(
		    getter, setter, value, duration)
	    {
	    }

	    protected override float CurrentValue(float percent)
	    {
		    return Mathf.LerpUnclamped(StartValue, GoalValue, EaseMethod.Invoke(percent));
	    }
	}
}
