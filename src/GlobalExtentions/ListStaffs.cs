/*
 * Run an action on each element after a given item, then remove that item alone or with everything
 * after it.
 */
using System;
using System.Collections.Generic;

namespace GlobalExtentions
{
	public static class ListStaffs
	{
		public static int index<T>(this List<T> list, T obj) where T : class, new()
		{
			return list.IndexOf(obj);
		}

		public static void RemoveAndDo<T>(this List<T> list, T obj, Action<T> doWithAbove) where T : class, new()
		{
			var firstAbove = list.IndexOf(obj) + 1;
			
			list.GetRange(firstAbove, list.Count - firstAbove).ForEach(o => doWithAbove(o));

			list.Remove(obj);
		}
		
		public static void RemoveRangeAndDo<T>(this List<T> list, T obj,  Action<T> doWithAbove) where T : class, new()
		{
			var firstAbove = list.IndexOf(obj) + 1;
			
			list.GetRange(firstAbove, list.Count - firstAbove).ForEach(o => doWithAbove(o));

			// Example: [a,b,c,d] with b gives firstAbove 2, runs the action on c and d, then
			// removes three items from index 1; an absent item runs it on all and removes nothing.
			if (firstAbove > 0)
			{
				list.RemoveRange(firstAbove - 1, list.Count - firstAbove + 1);
			}
		}
	}
}
