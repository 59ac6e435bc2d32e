using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// The options of the forex game are its rules: one per asset and trading day.
	/// </summary>
	public class ForexOptionFilter : IOptionFilter
	{
		private IPlatformConnection mConnection;
		private Dictionary<string, AppPlatformForexRule> mRules = new Dictionary<string, AppPlatformForexRule>();
		private List<AppPlatformForexRule> mSortedRules = new List<AppPlatformForexRule>();
		private AppPlatformAssetData[] mAssets = new AppPlatformAssetData[0];

		public ForexOptionFilter(IPlatformConnection connection)
		{
			mConnection = connection;
		}

		public void FilterOptions(AppPlatformData data)
		{
			mRules.Clear();
			mSortedRules.Clear();

			if (data == null || data.data == null)
			{
				return;
			}

			mAssets = data.data.assets ?? new AppPlatformAssetData[0];

			if (data.data.forexRules == null)
			{
				return;
			}

			foreach (AppPlatformForexRule rule in data.data.forexRules)
			{
				if (rule == null || !rule.IsValid())
				{
					continue;
				}

				rule.GameId = PlatformGameNames.Forex;
				mRules[rule.GetId()] = rule;
				mSortedRules.Add(rule);
			}

			mSortedRules.Sort((a, b) => a.startTimeTimestamp.Value.CompareTo(b.startTimeTimestamp.Value));
		}

		// a rule takes positions from its start until its last position time (minutes) before its end
		private bool IsAvailable(AppPlatformForexRule rule, DateTime now)
		{
			return GameCommon.UnixTimeStampToDateTime(rule.startTimeTimestamp.Value) <= now
				&& now < GameCommon.UnixTimeStampToDateTime(rule.endTimeTimestamp.Value) - TimeSpan.FromMinutes(rule.lastPositionTime.Value);
		}

		public AppPlatformOptionBase OptionById(string optionId)
		{
			AppPlatformForexRule rule;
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
				if (asset == null || !asset.id.HasValue || asset.isTradeable == false || asset.forexSuspended == true)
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
