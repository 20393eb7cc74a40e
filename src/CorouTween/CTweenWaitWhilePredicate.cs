/*
 * Two predicate waits: the first keeps running while its predicate is true, the second until its
 * predicate becomes true. Each predicate is checked once per frame.
 */
using System;

namespace CorouTween {
	public class CTweenWaitWhilePredicate : CTween
	{
		protected Func<bool> ContinuePredicate = () => false;

		public CTweenWaitWhilePredicate(Func<bool> predicate)
		{
			ContinuePredicate = predicate;
		}

		protected override bool Validate() => ContinuePredicate.Invoke();
	}
	public class CTweenWaitUntilPredicate : CTween
	{
		protected Func<bool> StopPredicate = () => false;
		public CTweenWaitUntilPredicate(Func<bool> predicate)
		{
			StopPredicate = predicate;
		}

		protected override bool Validate() => !StopPredicate.Invoke();
	}
}
