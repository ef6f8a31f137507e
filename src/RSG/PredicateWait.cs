/*
 * Holds a predicate over TimeData, its start time and pending promise.
 */
using System;

namespace RSG
{
	internal class PredicateWait
	{
		public Func<TimeData, bool> predicate;
		public float timeStarted;
		public IPendingPromise pendingPromise;
		public TimeData timeData;
	}
}
