/*
 * Cache item holding the asset index as raw JSON. Its expiry and invalid times are always
 * DateTime.MaxValue, so only the request flag changes over time.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class AssetIndexData: ICacheItem, IJsonInnerParsable, IJsonParsable
	{
		private bool mRequest = false;

		public AssetIndexData()
		{
		}

		public DateTime GetExpiryTime()
		{
			return DateTime.MaxValue;
		}

		public DateTime GetInvalidTime()
		{
			return DateTime.MaxValue;
		}
		
		public void SetRequestInProgress(bool value)
		{
			mRequest = value;
		}
		
		public bool IsRequestInProgress()
		{
			return mRequest;
		}
		
		public JsonData InnerData { get; private set; }
	}
}
