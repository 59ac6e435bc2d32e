using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// The options of one of the binary games: the platform sends binary, long term and pairs options in one list,
	/// told apart by their optionType (1 binary, 2 long term, 3 pairs).
	/// </summary>
	public class BinaryOptionFilter : IOptionFilter
	{
		private IPlatformConnection mConnection;
		private BinaryMode mMode;
		private Dictionary<string, AppPlatformBinaryOption> mOptions = new Dictionary<string, AppPlatformBinaryOption>();
		private List<AppPlatformBinaryOption> mSortedOptions = new List<AppPlatformBinaryOption>();
		private AppPlatformAssetData[] mAssets = new AppPlatformAssetData[0];

		public BinaryOptionFilter(IPlatformConnection connection, BinaryMode mode)
		{
			mConnection = connection;
			mMode = mode;
		}

		private int OptionType
		{
			get
			{
				switch (mMode)
				{
				case BinaryMode.LongTerm:
					return 2;
				case BinaryMode.Pairs:
					return 3;
				default:
					return 1;
				}
			}
		}

		private string GameName
		{
			get
			{
				switch (mMode)
				{
				case BinaryMode.LongTerm:
					return PlatformGameNames.LongTerm;
				case BinaryMode.Pairs:
					return PlatformGameNames.Pairs;
				default:
					return PlatformGameNames.BinaryGame;
				}
			}
		}

		public void FilterOptions(AppPlatformData data)
		{
			mOptions.Clear();
			mSortedOptions.Clear();

			if (data == null || data.data == null)
			{
				return;
			}

			mAssets = data.data.assets ?? new AppPlatformAssetData[0];

			if (data.data.binaryOptions == null)
			{
				return;
			}

			int type = OptionType;
			foreach (AppPlatformBinaryOption option in data.data.binaryOptions)
			{
				if (option == null || !option.IsValid() || option.optionType != type)
				{
					continue;
				}

				option.GameId = GameName;
				mOptions[option.GetId()] = option;
				mSortedOptions.Add(option);
			}

			mSortedOptions.Sort((a, b) => a.endDateTimestamp.Value.CompareTo(b.endDateTimestamp.Value));
		}

		// open for new positions now: started, not ended, not suspended
		private bool IsAvailable(AppPlatformBinaryOption option, DateTime now)
		{
			if (option.suspended == true)
			{
				return false;
			}

			return GameCommon.UnixTimeStampToDateTime(option.startDateTimestamp.Value) <= now
				&& now < GameCommon.UnixTimeStampToDateTime(option.endDateTimestamp.Value);
		}

		public AppPlatformOptionBase OptionById(string optionId)
		{
			AppPlatformBinaryOption option;
			if (optionId == null || !mOptions.TryGetValue(optionId, out option))
			{
				return null;
			}

			return option;
		}

		public IEnumerable<AppPlatformOptionBase> AllOptions()
		{
			return mSortedOptions.ToArray();
		}

		public IEnumerable<AppPlatformOptionBase> AllAvailableOptions()
		{
			DateTime now = mConnection.Time.UtcNow;
			return mSortedOptions.FindAll(option => IsAvailable(option, now)).ToArray();
		}

		public IEnumerable<AppPlatformOptionBase> AssetAvailableOptions(int assetId)
		{
			DateTime now = mConnection.Time.UtcNow;
			return mSortedOptions.FindAll(option => option.assetId == assetId && IsAvailable(option, now)).ToArray();
		}

		public IEnumerable<AppPlatformAssetData> TradableAssets()
		{
			DateTime now = mConnection.Time.UtcNow;
			List<AppPlatformAssetData> assets = new List<AppPlatformAssetData>();

			foreach (AppPlatformAssetData asset in mAssets)
			{
				if (asset == null || !asset.id.HasValue || asset.isTradeable == false || asset.regularSuspended == true)
				{
					continue;
				}

				if (mSortedOptions.Exists(option => option.assetId == asset.id.Value && IsAvailable(option, now)))
				{
					assets.Add(asset);
				}
			}

			return assets;
		}
	}
}
