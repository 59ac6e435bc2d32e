/*
 * Represents a sixty-second game position, always tagged with the game id "sixtySeconds". The full
 * constructor merges a rule, server position data, a binary option and the game. Amounts, rates
 * and ids come from the data and the option, and the payout is requested from the game for the
 * amount and the option length taken from timestamps. IsValid then requires every stored value
 * including payout, so a position is usable only when all inputs supplied their parts. GetRate and
 * GetTakenTime read positionRate and startDateTimestamp without checking them.
 */
using System;

namespace AssemblyCSharp
{
	public class App60SecPlatformPosition : AppPlatformPositionBase, IJsonParsable, ISimplePosition, AppPositionResultBase
	{
		/// <summary>
		/// Builds a bare position holding only the rule id. All other values stay null, so IsValid
		/// returns false for it.
		/// </summary>
		public App60SecPlatformPosition( long _ruleId)
		{
			ruleId = _ruleId;
			GameId = "sixtySeconds";
		}
		/// <summary>
		/// Both endDateTimestamp and endDateUnix come from data.expiryDateTimestamp. ruleId is
		/// taken from the option, not from the rule argument, which is used only for the payout.
		/// </summary>
		public App60SecPlatformPosition( AppPlatfrom60SecRule rule,  App60SecPositionData data, AppPlatformBinaryOption option, App60SecondGame game, DateTime utcNow)
		{
			GameId = "sixtySeconds";
			amount = data.amount;
			assetId = option.assetId;
			currentRate = data.rate;
			endDate = data.expiryDate;
			endDateTimestamp = data.expiryDateTimestamp;
			endDateUnix = data.expiryDateTimestamp;
			loss = option.loss;
			optionId = option.id;
			position = data.position;
			positionId = data.id;
			positionRate = data.rate;
			Profit = option.profit;
			ruleId = option.ruleId;

			// When the server omits dateTimestamp, the start timestamp falls back to utcNow
			// converted through GameCommon, and an error is logged.
			if(!data.dateTimestamp.HasValue)
			{
				GameLogger.ErrorLog("missing dateTimestamp from server please check the response");
				startDateTimestamp = GameCommon.DateTimeToUnixTimeStamp(utcNow);
			}
			else
			{
				startDateTimestamp = data.dateTimestamp;
			}

			// startDate is derived from the chosen timestamp, or left null when there is none.
			if(startDateTimestamp.HasValue)
			{
				startDate = GameCommon.UnixTimeStampToDateTime(startDateTimestamp.Value);
			}
			else
			{
				startDate = null;
			}
			// startDateUnix keeps the raw server value, so after the fallback above it stays null.
			// In that case the payout below is skipped and IsValid returns false.
			startDateUnix = data.dateTimestamp;
			status = data.status;
			
			if(amount.HasValue)
			{
				if(startDateUnix.HasValue)
				{
					if(endDateUnix.HasValue)
					{
						// The length is the difference of two timestamps: an expiry of 1000060 and
						// a start of 1000000 give 60.
						int optionLength = (int)(endDateUnix.Value - startDateUnix.Value);
						payout = game.GetProfitForAmount(rule, amount.Value, optionLength);
					}
				}
			}
		}

		#region implemented abstract members of AppPlatformPositionBase
		
		/// <summary>
		/// Every value except position, status and the optionLength property must be present.
		/// </summary>
		public override bool IsValid ()
		{
			if(!amount.HasValue)
			{ 
				return false;
			}
			if(!assetId.HasValue)
			{ 
				return false;
			}
			if(!currentRate.HasValue)
			{ 
				return false;
			}
			if(!endDate.HasValue)
			{ 
				return false;
			}
			if(!endDateTimestamp.HasValue)
			{ 
				return false;
			}
			if(!endDateUnix.HasValue)
			{ 
				return false;
			}
			if(!loss.HasValue)
			{ 
				return false;
			}
			if(!optionId.HasValue)
			{ 
				return false;
			}
			if(!positionId.HasValue)
			{ 
				return false;
			}
			if(!Profit.HasValue)
			{ 
				return false;
			}
			if(!startDate.HasValue)
			{ 
				return false;
			}
			if(!startDateTimestamp.HasValue)
			{ 
				return false;
			}
			if(!startDateUnix.HasValue)
			{ 
				return false;
			}
			if(!ruleId.HasValue)
			{ 
				return false;
			}
			if(!positionRate.HasValue)
			{ 
				return false;
			}
			if(!payout.HasValue)
			{ 
				return false;
			}						
			return true;
		}

		public override string GameId { get; set; }

		/// <summary>
		/// Returns null when positionId is missing; otherwise returns its text.
		/// </summary>
		public override string PositionIdString 
		{
			get
			{ 
				if(!positionId.HasValue)
				{ 
					return null;
				}
				return positionId.Value.ToString();
			}
		}
		#endregion
		/// <summary>
		/// Throws if positionRate is null; a true result from IsValid rules that out.
		/// </summary>
		public decimal GetRate()
		{
			return positionRate.Value;
		}
		/// <summary>
		/// Converts startDateTimestamp back to a DateTime, and throws if it is null.
		/// </summary>
		public DateTime GetTakenTime()
		{
			return GameCommon.UnixTimeStampToDateTime(startDateTimestamp.Value);
		}
		public System.Decimal? amount
		{ 
			get;
			private set;
		}
		public System.Int64? assetId
		{ 
			get;
			private set;
		}
		public System.Decimal? currentRate
		{ 
			get;
			private set;
		}
		public System.DateTime? endDate
		{ 
			get;
			private set;
		}
		public System.Int64? endDateTimestamp
		{ 
			get;
			private set;
		}
		public System.Int64? endDateUnix
		{ 
			get;
			private set;
		}
		public System.Decimal? loss
		{ 
			get;
			private set;
		}
		public System.Int64? optionId
		{ 
			get;
			private set;
		}
		public System.String position
		{ 
			get;
			private set;
		}
		public System.Int64? positionId
		{ 
			get;
			private set;
		}
		public System.Decimal? positionRate
		{ 
			get;
			private set;
		}
		public System.Decimal? payout
		{ 
			get;
			private set;
		}
		public System.Decimal? Profit
		{ 
			get;
			private set;
		}
		public System.DateTime? startDate
		{ 
			get;
			private set;
		}
		public System.Int64? startDateTimestamp
		{ 
			get;
			private set;
		}
		public System.Int64? startDateUnix
		{ 
			get;
			private set;
		}
		public System.String status
		{ 
			get;
			private set;
		}
		public System.Int64? ruleId
		{ 
			get;
			private set;
		}
		public System.Int32? optionLength
		{ 
			get;
			private set;
		}
	}
}
