using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// The options of the 60 seconds game are its rules (one per asset and period); the platform's 60 seconds option
	/// of a rule carries the rule id and stands for the rule in graphs and positions.
	/// </summary>
	public class SixtySecOptionFilter : OptionFilterBase<AppPlatfrom60SecRule>
	{
		private Dictionary<long, long> mRuleOptions = new Dictionary<long, long>();

		public SixtySecOptionFilter(IPlatformConnection connection)
			: base(connection)
		{
		}

		public override void FilterOptions(AppPlatformData data)
		{
			mRuleOptions.Clear();

			if (data != null && data.data != null && data.data.sixtySecondsOptions != null)
			{
				foreach (AppPlatformBinaryOption option in data.data.sixtySecondsOptions)
				{
					if (option != null && option.id.HasValue && option.ruleId.HasValue)
					{
						mRuleOptions[option.ruleId.Value] = option.id.Value;
					}
				}
			}

			base.FilterOptions(data);
		}

		protected override AppPlatfrom60SecRule[] Options(AppPlatformInnerData data)
		{
			return data.rulesSixtySeconds;
		}

		protected override string GameName
		{
			get { return PlatformGameNames.SixtySeconds; }
		}

		protected override long SortTime(AppPlatfrom60SecRule rule)
		{
			return rule.startTimeTimestamp.Value;
		}

		/// <summary>
		/// The id of the platform's 60 seconds option of the rule (its graphs are asked by it), or null.
		/// </summary>
		public long? OptionIdOfRule(long ruleId)
		{
			long optionId;
			if (!mRuleOptions.TryGetValue(ruleId, out optionId))
			{
				return null;
			}

			return optionId;
		}

		// a rule takes positions while it runs and the platform has its option open
		protected override bool IsAvailable(AppPlatfrom60SecRule rule, DateTime now)
		{
			return mRuleOptions.ContainsKey(rule.id.Value)
				&& GameCommon.UnixTimeStampToDateTime(rule.startTimeTimestamp.Value) <= now
				&& now < GameCommon.UnixTimeStampToDateTime(rule.endTimeTimestamp.Value);
		}

		protected override int? AssetId(AppPlatfrom60SecRule rule)
		{
			return rule.assetId;
		}

		protected override bool IsSuspended(AppPlatformAssetData asset)
		{
			return asset.sixtySuspended == true;
		}
	}
}
