/*
 * Base cache item taking its expiry and invalid times from attributes, or MaxValue when attributes
 * is null. An attributes object without ttl or lookahead yields MinValue instead, so that case
 * reads as already expired.
 */
using System;

namespace AssemblyCSharp
{
	public class CacheItemBase: ICacheItem
	{
		private DateTime CreateTime = DateTime.UtcNow;
		private bool mRequest = false;

		public AppPlatformAttributesObject attributes { get; private set; }

		public CacheItemBase()
		{
		}

		virtual public DateTime GetExpiryTime()
		{
			if( attributes == null)
			{
				return DateTime.MaxValue;
			}

			return attributes.GetExpiryTime();
		}

		virtual public DateTime GetInvalidTime()
		{
			if( attributes == null)
			{
				return DateTime.MaxValue;
			}

			return attributes.GetInvalidTime();
		}

		public void SetRequestInProgress(bool value)
		{
			mRequest = value;
		}
		
		public bool IsRequestInProgress()
		{
			return mRequest;
		}
	}
}
