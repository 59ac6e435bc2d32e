/*
 * Adds a customer id and a raw regulation JSON value to the status, result and errors of
 * PlatformStringResult.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class PlatformCreateAccountResult  : PlatformStringResult
	{
        public PlatformCreateAccountResult()
		{
		}
		public System.Nullable<int> customerId { get; private set;}
		public LitJson.JsonData regulation { get; private set;}
	}
}
