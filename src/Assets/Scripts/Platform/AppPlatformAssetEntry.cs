/*
 * Pairs one asset's data with the trading time slots that apply to it, storing both as given.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class AppPlatformAssetEntry
	{
		public AppPlatformAssetEntry(AppPlatformAssetData data, IEnumerable<AppPlatformTradingTime> time)
		{
			AssetData = data;
			TradingTime = time;
		}

		public AppPlatformAssetData AssetData { get; private set; }
		public IEnumerable<AppPlatformTradingTime> TradingTime { get; private set; }
	}
}
