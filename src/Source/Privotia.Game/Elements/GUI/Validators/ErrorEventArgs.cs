using System;

namespace AssemblyCSharp
{
	// An error with its message and, where one caused it, the exception (the streamer's socket errors read both).
	public class ErrorEventArgs : EventArgs
	{
		public string Message { get; private set; }

		public Exception Exception { get; private set; }

		/// <summary>
		/// For errors with no cause; Exception is then null.
		/// </summary>
		public ErrorEventArgs(string message) : this(message, null)
		{
		}

		public ErrorEventArgs(string message, Exception exception)
		{
			Message = message;
			Exception = exception;
		}
	}
}
