/*
 * Adds a nullable bmoPayout amount to the status, result and errors of PlatformStringResult.
 */
using System;

namespace AssemblyCSharp
{
	public class PlatformForexBmoResult : PlatformStringResult
	{
        public PlatformForexBmoResult()
		{
		}

		public System.Nullable<decimal> bmoPayout { get; private set;}
	}
}
