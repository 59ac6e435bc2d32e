/*
 * Holds a nullable isValid flag and a data string, with no validation method of its own.
 */
using System;

namespace AssemblyCSharp
{
	public class PlatformDataErrorResponse : IJsonParsable
	{
        public PlatformDataErrorResponse()
		{
		}
		public System.Nullable<bool> isValid { get; private set;}
		public string data{ get; private set;}
	}
}
