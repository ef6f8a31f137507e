namespace RSG
{
	using System;

	/// <summary>
	/// Event arguments passed to the unhandled exception handler. Can
	/// be used to inspect an exception which has gone unhandled in a
	/// promise chain.
	/// </summary>
	public class ExceptionEventArgs : EventArgs
	{
		/// <summary>
		/// Internal, so only this assembly can create one. Handlers can read the exception but not
		/// replace it.
		/// </summary>
		internal ExceptionEventArgs(Exception exception)
		{
			Exception = exception;
		}

		/// <summary>
		/// The unhandled exception.
		/// </summary>
		public Exception Exception { get; private set; }
	}
}
