/*
 * An open forex position built from a forex rule, the position result, a selection and the game.
 * The constructor maps the result's direction onto buy or sell and asks the game for take-profit
 * and stop-loss rates for that side and start rate. It then copies ids, dates and sizes from the
 * rule, the result and the selection. IsValid requires nearly every value, and PositionIdString is
 * the string id.
 */
using System;

namespace AssemblyCSharp
{
	public class AppPlatfromForexPosition : AppPlatformPositionBase, IJsonParsable
	{
        public AppPlatfromForexPosition()
		{
		}

		public AppPlatfromForexPosition( AppPlatformForexRule rule, AppForexPositionResult result, AppForexSelection selection, AppForexGame game)
		{
			// Only the exact text "call" maps to buy; any other direction, including null, maps to
			// sell.
			string buySellDirection = "buy";
			if(result.direction != "call")
			{
				buySellDirection = "sell";
			}
			// This runs before any value is set, because the take-profit and stop-loss rates come
			// from its result.
			AppForexBuySellData buySellData = game.GetBuySellData( selection, result.startRate, buySellDirection);
			
			id = result.positionId;
			assetId = rule.assetId;
			startDate = result.entryTime;
			// endDate, ruleId and both window timestamps come from the rule, while startDate and
			// entryTime both use the result's entry time.
			endDate = rule.endTime;
			ruleId = rule.id;
			direction = result.direction;
			// rate and originalRate both start at the result's start rate.
			rate = result.startRate;
			originalRate = result.startRate;
			// investment and takeProfit use the selection's maximums.
			investment = selection.MaxInvestment;
			entryTime = result.entryTime;
			// A new position has no exit time and a payout of zero.
			exitTime = null;
			payout = 0;
			contract = selection.ContractSize;
			takeProfitRate = buySellData.TakeProfit;
			takeProfit = selection.MaxProfit;
			stopLossRate = buySellData.StopLoss;
			startDateTimestamp = rule.startTimeTimestamp;
			endDateTimestamp = rule.endTimeTimestamp;
			entryTimeTimestamp = result.entryTimeTimestamp;
		}

		#region implemented abstract members of AppPlatformPositionBase
		
		/// <summary>
		/// Only exitTime and exitTimeTimestamp are optional; endRate must be present along with all
		/// the values set by the constructor.
		/// </summary>
		public override bool IsValid ()
		{
			if(id == null || !assetId.HasValue)
			{
				return false;
			}
			if(!startDate.HasValue || !endDate.HasValue)
			{
				return false;
			}
			if(!endDate.HasValue || !endRate.HasValue)
			{
				return false;
			}
			if(ruleId == null || direction == null)
			{ 
				return false;
			}
			if(!rate.HasValue)
			{ 
				return false;
			}
			if(!originalRate.HasValue || !investment.HasValue)
			{
				return false;
			}		
			if(!entryTime.HasValue)
			{
				return false;
			}
			if(!payout.HasValue || !contract.HasValue)
			{
				return false;
			}
			if(!takeProfit.HasValue || !takeProfitRate.HasValue)
			{
				return false;
			}
			if(!stopLossRate.HasValue)
			{
				return false;
			}
			if(!startDateTimestamp.HasValue || !endDateTimestamp.HasValue)
			{
				return false;
			}
			if(!entryTimeTimestamp.HasValue)
			{
				return false;
			}
			return true;
		}

		public override string GameId { get; set; }

		#endregion

		/// <summary>
		/// Returns the string id directly, so the result is null when the id is absent.
		/// </summary>
		public override string PositionIdString 
		{
			get
			{
				return id;
			}
		}

		public string id
		{ 
			get;
			private set;
		}
		public System.Nullable<int> assetId
		{ 
			get;
			private set;
		}
		public System.Nullable<DateTime> startDate
		{
			get;
			private set;
		}
		public System.Nullable<DateTime> endDate
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> endRate
		{ 
			get;
			private set;
		}
		public string ruleId
		{ 
			get;
			private set;
		}
		public string direction
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> rate
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> originalRate
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> investment
		{ 
			get;
			private set;
		}
		public System.Nullable<DateTime> entryTime
		{ 
			get;
			private set;
		}
		public System.Nullable<DateTime> exitTime
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> payout
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> contract
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> takeProfit
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> takeProfitRate
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> stopLossRate
		{ 
			get;
			private set;
		}
		public System.Nullable<long> startDateTimestamp
		{ 
			get;
			private set;
		}
		public System.Nullable<long> endDateTimestamp
		{ 
			get;
			private set;
		}
		public System.Nullable<long> entryTimeTimestamp
		{ 
			get;
			private set;
		}
		public System.Nullable<long> exitTimeTimestamp
		{ 
			get;
			private set;
		}
	}
}
