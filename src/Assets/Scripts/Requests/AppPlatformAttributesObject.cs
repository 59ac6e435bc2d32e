/*
 * Holds cache timing attributes as Unix timestamps. GetExpiryTime and GetInvalidTime convert ttl
 * and lookahead through GameCommon and return DateTime.MinValue when a value is missing.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatformAttributesObject: IJsonParsable
	{
		public AppPlatformAttributesObject()
		{
		}

		public long? ttl { get; private set; }
		public long? lookahead { get; private set; }

		public DateTime GetExpiryTime()
		{
			if( ttl == null)
			{
				return DateTime.MinValue;
			}

			return GameCommon.UnixTimeStampToDateTime(ttl.Value);
		}

		public DateTime GetInvalidTime()
		{
			if( lookahead == null)
			{
				return DateTime.MinValue;
			}
			
			return GameCommon.UnixTimeStampToDateTime(lookahead.Value);
		}
	}
}
