using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// The options of the 60 seconds game are its rules (one per asset and period); the platform's 60 seconds option
	/// of a rule carries the rule id and stands for the rule in graphs and positions.
	/// </summary>
	public class SixtySecOptionFilter : IOptionFilter
	{
		private IPlatformConnection mConnection;
		private Dictionary<string, AppPlatfrom60SecRule> mRules = new Dictionary<string, AppPlatfrom60SecRule>();
		private List<AppPlatfrom60SecRule> mSortedRules = new List<AppPlatfrom60SecRule>();
		private Dictionary<long, long> mRuleOptions = new Dictionary<long, long>();
		private AppPlatformAssetData[] mAssets = new AppPlatformAssetData[0];

		public SixtySecOptionFilter(IPlatformConnection connection)
		{
			mConnection = connection;
		}

		public void FilterOptions(AppPlatformData data)
		{
			mRules.Clear();
			mSortedRules.Clear();
			mRuleOptions.Clear();

			if (data == null || data.data == null)
			{
				return;
			}

			mAssets = data.data.assets ?? new AppPlatformAssetData[0];

			if (data.data.sixtySecondsOptions != null)
			{
				foreach (AppPlatformBinaryOption option in data.data.sixtySecondsOptions)
				{
					if (option != null && option.id.HasValue && option.ruleId.HasValue)
					{
						mRuleOptions[option.ruleId.Value] = option.id.Value;
					}
				}
			}

			if (data.data.rulesSixtySeconds == null)
			{
				return;
			}

			foreach (AppPlatfrom60SecRule rule in data.data.rulesSixtySeconds)
			{
				if (rule == null || !rule.IsValid())
				{
					continue;
				}

				rule.GameId = PlatformGameNames.SixtySeconds;
				mRules[rule.GetId()] = rule;
				mSortedRules.Add(rule);
			}

			mSortedRules.Sort((a, b) => a.startTimeTimestamp.Value.CompareTo(b.startTimeTimestamp.Value));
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
		private bool IsAvailable(AppPlatfrom60SecRule rule, DateTime now)
		{
			return mRuleOptions.ContainsKey(rule.id.Value)
				&& GameCommon.UnixTimeStampToDateTime(rule.startTimeTimestamp.Value) <= now
				&& now < GameCommon.UnixTimeStampToDateTime(rule.endTimeTimestamp.Value);
		}

		public AppPlatformOptionBase OptionById(string optionId)
		{
			AppPlatfrom60SecRule rule;
			if (optionId == null || !mRules.TryGetValue(optionId, out rule))
			{
				return null;
			}

			return rule;
		}

		public IEnumerable<AppPlatformOptionBase> AllOptions()
		{
			return mSortedRules.ToArray();
		}

		public IEnumerable<AppPlatformOptionBase> AllAvailableOptions()
		{
			DateTime now = mConnection.Time.UtcNow;
			return mSortedRules.FindAll(rule => IsAvailable(rule, now)).ToArray();
		}

		public IEnumerable<AppPlatformOptionBase> AssetAvailableOptions(int assetId)
		{
			DateTime now = mConnection.Time.UtcNow;
			return mSortedRules.FindAll(rule => rule.assetId == assetId && IsAvailable(rule, now)).ToArray();
		}

		public IEnumerable<AppPlatformAssetData> TradableAssets()
		{
			DateTime now = mConnection.Time.UtcNow;
			List<AppPlatformAssetData> assets = new List<AppPlatformAssetData>();

			foreach (AppPlatformAssetData asset in mAssets)
			{
				if (asset == null || !asset.id.HasValue || asset.isTradeable == false || asset.sixtySuspended == true)
				{
					continue;
				}

				if (mSortedRules.Exists(rule => rule.assetId == asset.id.Value && IsAvailable(rule, now)))
				{
					assets.Add(asset);
				}
			}

			return assets;
		}
	}
}
