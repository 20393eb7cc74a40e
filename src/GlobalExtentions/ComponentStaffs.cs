/*
 * Moves a component under a parent transform with unit local scale and zero local position,
 * returning null when either is missing.
 */
using UnityEngine;

namespace GlobalExtentions
{
	public static class ComponentStaffs
	{
		public static T SetAnIdenticalParent<T>(this T target, Transform parent) where T : Component
		{
			if (!parent || !target)
			{
				return null;
			}

			var transform = target.transform;
			
			transform.SetParent(parent);
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;

			return target;
		}
	}
}
