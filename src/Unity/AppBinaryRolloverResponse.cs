/*
 * Rollover response holding dates, timestamps, status and raw JSON errors and parameters. Only
 * endDate decides validity, and ValidToString returns a one-line message with that flag. The
 * AppBinaryPlatformPosition constructor that copies a position onto a new option takes one of
 * these as a parameter.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class AppBinaryRolloverResponse : ILoggable, IJsonParsable
	{
        public AppBinaryRolloverResponse()
		{

		}

		public System.Nullable<DateTime> date { get; private set;}
		public System.Nullable<long> dateTimestamp{ get; private set;}
		public System.Nullable<DateTime> endDate{ get; private set;}
		public JsonData errors{ get; private set;}
		public JsonData Params{ get; private set;}
		public System.Nullable<long> positionDate{ get; private set;}
		public string status{ get; private set;}

		public bool IsValid ()
		{
			return endDate.HasValue;
		}

		public string ValidToString ()
		{
			return "valid error AppBinaryRolloverResponse endDate.HasValue "+ endDate.HasValue;
		}
	}
}
