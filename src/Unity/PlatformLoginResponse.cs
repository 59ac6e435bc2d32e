/*
 * Login response with a nullable boolean status, result and error text, and a customer id. IsValid
 * needs only customerId, so a response whose status is false still passes if it carries an id.
 * ValidToString reports that flag.
 */
using System;

namespace AssemblyCSharp
{
	public class PlatformLoginResponse  : IJsonParsable
	{
        public PlatformLoginResponse()
		{
		}
		
			public System.Nullable<bool> status { get; private set;}
		public string result { get; private set;}
		public string errors { get; private set;}
		
		public System.Nullable<int> customerId { get; private set;}
		
		
		public bool IsValid ()
		{
			return customerId.HasValue;
		}
		
		public string ValidToString ()
		{
			return "valid error PlatformLoginResponse customerId.HasValue "+ customerId.HasValue;
		}
	}
}
