/*
 * Tweens a float with unclamped interpolation: an eased value of 1.1 from 0 to 10 gives 11.
 */
using System;
using UnityEngine;

namespace CorouTween
{
	[Serializable]
	public class CTweenFloat : CTween<float>
	{
	    public CTweenFloat(Func<float> get, Action<float> set, float target, float duration) : base(
		    get, set, target, duration)
	    {
	    }

	    protected override float CurrentValue(float percent)
	    {
		    return Mathf.LerpUnclamped(StartValue, GoalValue, EaseMethod.Invoke(percent));
	    }
	}
}
