/*
 * Event data with no values beyond those of EventArgs itself.
 */
using System;

namespace AssemblyCSharp
{
	public class PlatformLoggedInEventArgs : EventArgs
	{
	}
}
