/*
 * Adds price quotes to selling; both calls return their result by passing the request to the
 * callback.
 */
using System;

namespace AssemblyCSharp
{
	public interface IPriceSellable : ISellable
	{
		void GetPrice(AppPlatformPriceRequest request, Action<AppPlatformPriceRequest> callback);
		void Sell(AppPlatformSellRequest request, Action<AppPlatformSellRequest> callback);
	}
}
