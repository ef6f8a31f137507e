/*
 * An Exception subtype, built with no message or with one passed to the base.
 */
using System;

namespace RSG
{
	public class PromiseCancelledException : Exception
	{
		public PromiseCancelledException()
		{ }


		public PromiseCancelledException(string message)
			: base(message)
		{ }
	}
}
