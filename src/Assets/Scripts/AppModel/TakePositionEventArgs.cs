/*
 * Carries the take-position data passed with the confirmation's approval and taken events.
 */
using System;

namespace AssemblyCSharp
{
	public class TakePositionEventArgs : EventArgs
	{
		public TakePositionEventArgs(AppTakePositionData data)
		{
			Data = data;
		}

		public AppTakePositionData Data { get; private set; }
	}
}
