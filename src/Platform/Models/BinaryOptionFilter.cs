using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// The options of one of the binary games: the platform sends binary, long term and pairs options in one list,
	/// told apart by their optionType (1 binary, 2 long term, 3 pairs).
	/// </summary>
	public class BinaryOptionFilter : OptionFilterBase<AppPlatformBinaryOption>
	{
		private BinaryMode mMode;

		public BinaryOptionFilter(IPlatformConnection connection, BinaryMode mode)
			: base(connection)
		{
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

		protected override string GameName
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

		protected override AppPlatformBinaryOption[] Options(AppPlatformInnerData data)
		{
			int type = OptionType;
			return data.binaryOptions == null ? null : Array.FindAll(data.binaryOptions, option => option != null && option.optionType == type);
		}

		protected override long SortTime(AppPlatformBinaryOption option)
		{
			return option.endDateTimestamp.Value;
		}

		// open for new positions now: started, not ended, not suspended
		protected override bool IsAvailable(AppPlatformBinaryOption option, DateTime now)
		{
			if (option.suspended == true)
			{
				return false;
			}

			return GameCommon.UnixTimeStampToDateTime(option.startDateTimestamp.Value) <= now
				&& now < GameCommon.UnixTimeStampToDateTime(option.endDateTimestamp.Value);
		}

		protected override int? AssetId(AppPlatformBinaryOption option)
		{
			return option.assetId;
		}

		protected override bool IsSuspended(AppPlatformAssetData asset)
		{
			return asset.regularSuspended == true;
		}
	}
}
