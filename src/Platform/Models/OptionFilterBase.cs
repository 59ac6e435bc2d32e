using System;
using System.Collections.Generic;
using System.Reflection;

namespace AssemblyCSharp
{
	/// <summary>
	/// What the option filters share: the options of one game from the platform data, by id and in their order,
	/// those that take positions now, and the assets that have one.
	/// </summary>
	public abstract class OptionFilterBase<T> : IOptionFilter where T : AppPlatformOptionBase
	{
		protected IPlatformConnection mConnection;
		private Dictionary<string, T> mOptions = new Dictionary<string, T>();
		private List<T> mSortedOptions = new List<T>();
		private AppPlatformAssetData[] mAssets = new AppPlatformAssetData[0];

		protected OptionFilterBase(IPlatformConnection connection)
		{
			mConnection = connection;
		}

		// the game's options in the platform data (null if none), the game they are given, and the time they are sorted by
		protected abstract T[] Options(AppPlatformInnerData data);
		protected abstract string GameName { get; }
		protected abstract long SortTime(T option);

		protected abstract bool IsAvailable(T option, DateTime now);
		protected abstract int? AssetId(T option);

		// an asset suspended in this game is not tradable whatever its options
		protected abstract bool IsSuspended(AppPlatformAssetData asset);

		public virtual void FilterOptions(AppPlatformData data)
		{
			// an option still offered stays the same object, with the new data's values, so that a screen holding it keeps it
			Dictionary<string, T> previous = mOptions;
			mOptions = new Dictionary<string, T>();
			mSortedOptions.Clear();

			if (data == null || data.data == null)
			{
				return;
			}

			mAssets = data.data.assets ?? new AppPlatformAssetData[0];

			T[] options = Options(data.data);
			if (options == null)
			{
				return;
			}

			foreach (T offered in options)
			{
				if (offered == null || !offered.IsValid())
				{
					continue;
				}

				T option;
				if (previous.TryGetValue(offered.GetId(), out option))
				{
					foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						field.SetValue(option, field.GetValue(offered));
					}
				}
				else
				{
					option = offered;
				}

				option.GameId = GameName;
				mOptions[option.GetId()] = option;
				mSortedOptions.Add(option);
			}

			mSortedOptions.Sort((a, b) => SortTime(a).CompareTo(SortTime(b)));
		}

		public AppPlatformOptionBase OptionById(string optionId)
		{
			T option;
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
			return mSortedOptions.FindAll(option => AssetId(option) == assetId && IsAvailable(option, now)).ToArray();
		}

		public IEnumerable<AppPlatformAssetData> TradableAssets()
		{
			DateTime now = mConnection.Time.UtcNow;
			List<AppPlatformAssetData> assets = new List<AppPlatformAssetData>();

			foreach (AppPlatformAssetData asset in mAssets)
			{
				if (asset == null || !asset.id.HasValue || asset.isTradeable == false || IsSuspended(asset))
				{
					continue;
				}

				if (mSortedOptions.Exists(option => AssetId(option) == asset.id.Value && IsAvailable(option, now)))
				{
					assets.Add(asset);
				}
			}

			return assets;
		}
	}
}
