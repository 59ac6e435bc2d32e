/*
 * Cache entry contract with expiry and invalid times and an in-progress request flag.
 */
using System;

namespace AssemblyCSharp
{
	public interface ICacheItem
	{
		DateTime GetExpiryTime();
		DateTime GetInvalidTime();
		void SetRequestInProgress(bool value);
		bool IsRequestInProgress();
	}
}
