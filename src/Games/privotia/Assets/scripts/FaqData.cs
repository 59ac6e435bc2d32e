/*
 * Cache entry for FAQ JSON that never expires or becomes invalid, since both times are
 * DateTime.MaxValue, with a flag that marks a fetch in progress.
 */
using LitJson;
using AssemblyCSharp;
using System;

namespace AssemblyCSharp
{
	public class FaqData : ICacheItem, IJsonInnerParsable, IJsonParsable
	{
		bool mRequest = false;
		public JsonData InnerData { get; private set; }

		public DateTime GetExpiryTime ()
		{
			return DateTime.MaxValue;
		}

		public DateTime GetInvalidTime ()
		{
			return DateTime.MaxValue;
		}
		
		public void SetRequestInProgress (bool value)
		{
			mRequest = value;
		}

		public bool IsRequestInProgress ()
		{
			return mRequest;
		}
	}
}
