using System;

namespace AssemblyCSharp
{
	public class ErrorEventArgs : EventArgs
	{
		public string Message { get; private set; }

		public ErrorEventArgs(string message)
		{
			Message = message;
		}
	}
}
