/*
 * Event data carrying an error's id and message, both set once by the constructor.
 */
using System;

namespace AssemblyCSharp
{
	public class PlatformErrorEventArgs : EventArgs
	{
		public string Id { get; private set; }

		public string Message { get; private set; }

		public PlatformErrorEventArgs(string id, string message)
		{
			Id = id;
			Message = message;
		}
	}
}
