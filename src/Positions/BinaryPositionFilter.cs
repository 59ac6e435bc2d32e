/*
 * Keeps the customer's open positions of one binary game, the one named at construction.
 * FilterPositions empties the list and rebuilds it from the customer data. It keeps each binary
 * position that passes IsValid and whose option the given connection finds under this game, tags
 * it with the game name, and sorts the list with the filter itself as the comparer.
 * IsPositionExpired looks the option up again through the stored connection and compares its end
 * with that connection's UTC time. InternalPositions hands out the list itself, not a copy.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// The open positions of one of the binary games: the customer's binary positions whose option belongs to the game.
	/// </summary>
	public class BinaryPositionFilter : PositionFilterBase
	{
		private string mGameName;
		/// <summary>
		/// Only IsPositionExpired uses this connection; FilterPositions works with the connection
		/// passed to it.
		/// </summary>
		private IPlatformConnection mConnection;
		private List<AppPlatformPositionBase> mPositions = new List<AppPlatformPositionBase>();

		public BinaryPositionFilter(string gameName, IPlatformConnection connection)
		{
			mGameName = gameName;
			mConnection = connection;
		}

		public override void Clear()
		{
			mPositions.Clear();
		}

		public override void FilterPositions(IPlatformConnection connection, AppPlatformData platform, AppPlatformCustomerData data)
		{
			// Clearing first means that missing customer data leaves an empty list rather than the
			// previous call's positions.
			mPositions.Clear();

			if (data == null || data.data == null || data.data.binaryPositions == null)
			{
				return;
			}

			foreach (AppBinaryPlatformPosition position in data.data.binaryPositions)
			{
				if (position == null || !position.IsValid())
				{
					continue;
				}

				// the option tells the game: another game's option is not in this game's filter
				if (connection.GetOptionByOptionId(mGameName, position.optionId.Value.ToString()) == null)
				{
					continue;
				}

				// The position object from the customer data is tagged in place with this game's
				// name.
				position.GameId = mGameName;
				mPositions.Add(position);
			}

			mPositions.Sort(this);
		}

		protected override int PositionComparison(AppPlatformPositionBase a, AppPlatformPositionBase b)
		{
			// These casts hold because FilterPositions adds only binary positions to the list.
			AppBinaryPlatformPosition first = (AppBinaryPlatformPosition)a;
			AppBinaryPlatformPosition second = (AppBinaryPlatformPosition)b;

			// newest first
			int byDate = second.dateTimestamp.Value.CompareTo(first.dateTimestamp.Value);
			if (byDate != 0)
			{
				return byDate;
			}

			// When two dates are equal, the larger id comes first; for ids 7 and 9 on one date, 9
			// sorts ahead.
			return second.id.Value.CompareTo(first.id.Value);
		}

		public override bool IsPositionExpired(AppPlatformPositionBase position)
		{
			AppBinaryPlatformPosition binary = position as AppBinaryPlatformPosition;
			if (binary == null || !binary.optionId.HasValue)
			{
				// A position of another kind, or one with no option id, counts as expired.
				return true;
			}

			AppPlatformBinaryOption option = mConnection.GetOptionByOptionId(mGameName, binary.optionId.Value.ToString()) as AppPlatformBinaryOption;
			if (option == null || !option.endDateTimestamp.HasValue)
			{
				// An option that this game no longer knows, or one without an end, also makes the
				// position expired.
				return true;
			}

			// The comparison is >=, so a position is already expired at the exact second its
			// option ends.
			return mConnection.Time.UtcNow >= GameCommon.UnixTimeStampToDateTime(option.endDateTimestamp.Value);
		}

		public override string PositionID(AppPlatformPositionBase position)
		{
			AppBinaryPlatformPosition binary = position as AppBinaryPlatformPosition;
			if (binary == null)
			{
				return null;
			}

			return binary.PositionIdString;
		}

		public override IEnumerable<AppPlatformPositionBase> InternalPositions
		{
			get
			{
				return mPositions;
			}
		}
	}
}
