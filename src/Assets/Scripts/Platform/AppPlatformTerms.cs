/*
 * Serializable cache item holding the full terms as raw JSON. Its expiry and invalid times are
 * always DateTime.MaxValue, so time never expires it, and only the request-in-progress flag
 * changes.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	[Serializable]
	public class AppPlatformTerms: ICacheItem, IJsonParsable
	{
		private bool mRequest = false;

		public AppPlatformTerms(JsonData data)
		{
			AllTerms = data;
		}

		public AppPlatformTerms()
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

		public JsonData AllTerms{ get; private set;}
	}
}
