/*
 * Describes one platform asset with nullable fields that only the class can set. It exposes its
 * name through INameString, and a second constructor builds a partial asset from an
 * AppAssetIdData.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatformAssetData: INameString, IJsonParsable
	{
		public AppPlatformAssetData()
		{
		}

		/// <summary>
		/// Copies only name, id and tailDigits, and every other field stays null, so code reading
		/// this object must not assume the flags or rates are present.
		/// </summary>
		public AppPlatformAssetData(AppAssetIdData assetId)
		{
			name = assetId.name;
			id = assetId.id;
			tailDigits = assetId.tailDigits;
		}

		public bool? bmoEnabled { get; private set; }
		public bool? color { get; private set; }
		public string correlation { get; private set; }
		public bool? dotSuspended { get; private set; }
		public string expirySystem { get; private set; }
		public string feedSystem { get; private set; }
		public bool? forexSuspended { get; private set; }
		public long? id { get; private set; }
		public bool? isLive { get; private set; }
		public bool? isTradeable { get; private set; }
		public DateTime? lastUpdated { get; private set; }
		public bool? ldoSuspended { get; private set; }
		public string name { get; private set; }
		public bool? regularSuspended { get; private set; }
		public bool? builderSuspended { get; private set; }
		public bool? sixtySuspended { get; private set; }
		public int? pairsCall { get; private set; }
		public int? pairsPut { get; private set; }
		/// <summary>
		/// pipTailDigits and tailDigits are separate values, and the copying constructor fills only
		/// tailDigits.
		/// </summary>
		public int? pipTailDigits { get; private set; }
		public int? priceTick { get; private set; }
		/// <summary>
		/// Prices, rates and stdev are held as decimals, while ticks and counts are ints.
		/// </summary>
		public decimal? rate { get; private set; }
		public bool? showInHome { get; private set; }
		public decimal? stdev { get; private set; }
		public string symbol { get; private set; }
		public string symbolLeverate { get; private set; }
		public int? tailDigits { get; private set; }
		public decimal? tradePrice { get; private set; }
		public decimal? tradersChoice { get; private set; }
		public string trend { get; private set; }
		public string trendType { get; private set; }
		public string type { get; private set; }
		public bool? weekendTradingEnable { get; private set; }
		public int? minSixtySecondsExpiry { get; private set; }

		/// <summary>
		/// Returns the lowercase name field, which is null when it was never set.
		/// </summary>
		public string GetName()
		{
			return name;
		}
	}
}
