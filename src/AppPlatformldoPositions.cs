/*
 * Holds one position record: asset, direction as a GamePositionDirection value, entry time and
 * timestamp, position id, potential win payout, start rate and status. It has no methods and does
 * not implement IJsonParsable, and nothing here assigns its privately set properties.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatformldoPositions
	{
		public AppPlatformldoPositions ()
		{
		}

		public System.Nullable<int>assetId { get; private set; }
		public System.Nullable<GamePositionDirection>direction { get; private set; }
		public System.Nullable<DateTime>entryTime { get; private set; }
		public System.Nullable<long>entryTimeTimestamp { get; private set; }
		public System.Nullable<int>positionId { get; private set; }
		public System.Nullable<decimal>potentialWinPayout { get; private set; }
		public System.Nullable<decimal>startRate { get; private set; }
		public string status { get; private set; }
	}
}
