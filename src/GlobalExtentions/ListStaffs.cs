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
			var temp = list.IndexOf(obj) + 1;
			
			list.GetRange(temp, list.Count - temp).ForEach(o => doWithAbove(o));

			list.Remove(obj);
		}
		
		public static void RemoveRangeAndDo<T>(this List<T> list, T obj,  Action<T> doWithAbove) where T : class, new()
		{
			var temp = list.IndexOf(obj) + 1;
			
			list.GetRange(temp, list.Count - temp).ForEach(o => doWithAbove(o));

			if (temp > 0)
			{
				list.RemoveRange(temp - 1, list.Count - temp + 1);
			}
		}
	}
}
