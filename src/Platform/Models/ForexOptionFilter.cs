using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// The options of the forex game are its rules: one per asset and trading day.
	/// </summary>
	public class ForexOptionFilter : OptionFilterBase<AppPlatformForexRule>
	{
		public ForexOptionFilter(IPlatformConnection connection)
			: base(connection)
		{
		}

		protected override AppPlatformForexRule[] Options(AppPlatformInnerData data)
		{
			return data.forexRules;
		}

		protected override string GameName
		{
			get { return PlatformGameNames.Forex; }
		}

		protected override long SortTime(AppPlatformForexRule rule)
		{
			return rule.startTimeTimestamp.Value;
		}

		// a rule takes positions from its start until its last position time (minutes) before its end
		protected override bool IsAvailable(AppPlatformForexRule rule, DateTime now)
		{
			return GameCommon.UnixTimeStampToDateTime(rule.startTimeTimestamp.Value) <= now
				&& now < GameCommon.UnixTimeStampToDateTime(rule.endTimeTimestamp.Value) - TimeSpan.FromMinutes(rule.lastPositionTime.Value);
		}

		protected override int? AssetId(AppPlatformForexRule rule)
		{
			return rule.assetId;
		}

		protected override bool IsSuspended(AppPlatformAssetData asset)
		{
			return asset.forexSuspended == true;
		}
	}
}
