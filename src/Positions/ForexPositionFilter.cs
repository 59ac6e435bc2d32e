/*
 * Keeps the customer's open forex positions. FilterPositions rebuilds the list from the customer
 * data, keeping the positions that pass IsValid, tags each with the forex game name, and sorts the
 * list with the filter as comparer, newest entry first. IsPositionExpired goes only by the
 * position's own end timestamp against the stored connection's UTC clock; it looks up no option or
 * rule.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// The customer's open forex positions; a position ends at the latest with its rule.
	/// </summary>
	public class ForexPositionFilter : PositionFilterBase
	{
		/// <summary>
		/// This connection is the clock for IsPositionExpired; FilterPositions is given its
		/// connection as an argument.
		/// </summary>
		private IPlatformConnection mConnection;
		private List<AppPlatformPositionBase> mPositions = new List<AppPlatformPositionBase>();

		public ForexPositionFilter(IPlatformConnection connection)
		{
			mConnection = connection;
		}

		public override void Clear()
		{
			mPositions.Clear();
		}

		public override void FilterPositions(IPlatformConnection connection, AppPlatformData platform, AppPlatformCustomerData data)
		{
			mPositions.Clear();

			if (data == null || data.data == null || data.data.forexPositions == null)
			{
				return;
			}

			foreach (AppPlatfromForexPosition position in data.data.forexPositions)
			{
				if (position == null || !position.IsValid())
				{
					continue;
				}

				position.GameId = PlatformGameNames.Forex;
				mPositions.Add(position);
			}

			mPositions.Sort(this);
		}

		protected override int PositionComparison(AppPlatformPositionBase a, AppPlatformPositionBase b)
		{
			AppPlatfromForexPosition first = (AppPlatfromForexPosition)a;
			AppPlatfromForexPosition second = (AppPlatfromForexPosition)b;

			// newest first
			int byTime = second.entryTimeTimestamp.Value.CompareTo(first.entryTimeTimestamp.Value);
			if (byTime != 0)
			{
				return byTime;
			}

			// Equal entry times fall back to an ordinal comparison of the string ids, larger
			// first.
			return string.CompareOrdinal(second.id, first.id);
		}

		public override bool IsPositionExpired(AppPlatformPositionBase position)
		{
			AppPlatfromForexPosition forex = position as AppPlatfromForexPosition;
			if (forex == null || !forex.endDateTimestamp.HasValue)
			{
				// Anything other than a forex position, or a position without an end timestamp,
				// counts as expired.
				return true;
			}

			// A position is expired from its end second onward, since the comparison is >=.
			return mConnection.Time.UtcNow >= GameCommon.UnixTimeStampToDateTime(forex.endDateTimestamp.Value);
		}

		public override string PositionID(AppPlatformPositionBase position)
		{
			AppPlatfromForexPosition forex = position as AppPlatfromForexPosition;
			if (forex == null)
			{
				return null;
			}

			return forex.id;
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
