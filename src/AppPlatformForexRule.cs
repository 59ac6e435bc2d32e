/*
 * Describes a forex trading rule for one asset: its time window and weekday, the contract,
 * leverage and stop-loss choices as text, spread, cut-off times, stop-loss and take-profit limits,
 * a coefficient and a tail digit count. IsValid accepts the rule only when every one of these
 * values is present. GetId returns the string id unchanged. AppPlatfromForexPosition copies the
 * asset id, end time, id and timestamps of a rule into a new position.
 */
using System;

namespace AssemblyCSharp
{
	public class AppPlatformForexRule : AppPlatformOptionBase, IJsonParsable
	{
        public AppPlatformForexRule()
		{
		}

		#region implemented abstract members of AppPlatformOptionBase
		
		/// <summary>
		/// Checks presence only. It does not compare pairs such as minStopLoss against maxStopLoss,
		/// and an empty string counts as present.
		/// </summary>
		public override bool IsValid ()
		{
			if(id == null || !assetId.HasValue)
			{ 
				return false;
			}
			if(!startTime.HasValue || !endTime.HasValue)
			{ 
				return false;
			}
			if(!weekDay.HasValue || availableNumContracts == null)
			{ 
				return false;
			}
			if(availableLeverages == null || stopLossRange == null)
			{
				return false;
			}
			if(!spread.HasValue || !noPositionTime.HasValue)
			{
				return false;
			}
			if(!lastPositionTime.HasValue || !noBuyMeOutTime.HasValue)
			{
				return false;
			}
			if(!minStopLoss.HasValue || !maxStopLoss.HasValue)
			{
				return false;
			}
			if(!minTakeProfit.HasValue || !maxTakeProfit.HasValue)
			{
				return false;
			}
			if(!forexCoefficient.HasValue || !tailDigits.HasValue)
			{
				return false;
			}
			if(!startTimeTimestamp.HasValue || !endTimeTimestamp.HasValue)
			{
				return false;
			}
			return true;
		}

		public override string GameId { get; set; }
		#endregion
		/// <summary>
		/// Returns null when id is missing, a case that IsValid rejects.
		/// </summary>
		public override string GetId ()
		{
			return id;
		}

		public string id{ get; private set; }
		public System.Nullable<int> assetId { get; private set; }
		public System.Nullable<DateTime> startTime { get; private set; }
		public System.Nullable<DateTime> endTime { get; private set; }
		public System.Nullable<int> weekDay { get; private set; }
		/// <summary>
		/// These three settings stay as raw text, and nothing in this class parses them.
		/// </summary>
		public string availableNumContracts { get; private set; }
		public string availableLeverages { get; private set; }
		public string stopLossRange { get; private set; }
		public System.Nullable<decimal> spread { get; private set; }
		public System.Nullable<int> noPositionTime { get; private set; }
		public System.Nullable<int> lastPositionTime { get; private set; }
		public System.Nullable<int> noBuyMeOutTime { get; private set; }
		public System.Nullable<decimal> minStopLoss { get; private set; }
		public System.Nullable<decimal> maxStopLoss { get; private set; }
		public System.Nullable<decimal> minTakeProfit { get; private set; }
		public System.Nullable<decimal> maxTakeProfit { get; private set; }
		public System.Nullable<decimal> forexCoefficient { get; private set; }
		public System.Nullable<int> tailDigits { get; private set; }
		public System.Nullable<long>startTimeTimestamp { get; private set; }
		public System.Nullable<long>endTimeTimestamp { get; private set; }
	}
}
