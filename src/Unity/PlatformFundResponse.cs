/*
 * Fund response that adds a nullable fundId to PlatformStringResult. IsValid depends only on
 * fundId and ignores the inherited status and errors. ValidToString reports that flag.
 */
using System;

namespace AssemblyCSharp
{
	public class PlatformFundResponse : PlatformStringResult, ILoggable
	{
        public PlatformFundResponse()
		{
		}
		public System.Nullable<int> fundId{ get; private set;}

		public bool IsValid ()
		{
			return fundId.HasValue;
		}

		public string ValidToString ()
		{
			return "valid error PlatformFundResponse  fundId.HasValue "+ fundId.HasValue;
		}
	}
}
