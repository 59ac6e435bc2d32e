/*
 * A binary option position with id, amount, option id, position text, rate, currency and the
 * timestamp when it was taken. One constructor builds it from a position result, customer data and
 * the option. Another copies an existing position onto a new option and amount. Validate, reached
 * through IsValid, needs id, optionId, position, rate and dateTimestamp. GetRate and GetTakenTime
 * read rate and dateTimestamp without checks, so callers depend on that validation.
 */
using System;

namespace AssemblyCSharp
{
	public class AppBinaryPlatformPosition : AppPlatformPositionBase, IJsonParsable, ISimplePosition
	{
        public AppBinaryPlatformPosition()
        {
        }

        /// <summary>
        /// Copies id, customer, timestamp, position, rate, currency and GameId from basePos, and
        /// takes only optionId and amount from the new inputs.
        /// </summary>
        public AppBinaryPlatformPosition(AppBinaryRolloverResponse result, AppBinaryPlatformPosition basePos, AppPlatformBinaryOption newOption, decimal newAmount, DateTime utcNow)
        {
            GameId = basePos.GameId;
            id = basePos.id;
            amount = newAmount;
            customerId = basePos.customerId;
            dateTimestamp = basePos.dateTimestamp;
            optionId = newOption.id;
            position = basePos.position;
            rate = basePos.rate;
            currency = basePos.currency;
        }

		/// <summary>
		/// amount is taken from result.positionPayout, and GameId comes from the option.
		/// </summary>
		public AppBinaryPlatformPosition( AppBinaryPositionResult result, AppPlatformCustomerData data, AppPlatformBinaryOption option, string myCurrency, DateTime utcNow)
		{
			GameId = option.GameId;
			id = result.positionId;
			amount = result.positionPayout;
			// Uses the first customer in the list; an empty list throws here.
			customerId = data.data.customers[0].id;
			// When the server timestamp is missing, it falls back to utcNow so that Validate and
			// GetTakenTime still work, and the gap is logged.
			if(!result.dateTimestamp.HasValue)
			{
				dateTimestamp = GameCommon.DateTimeToUnixTimeStamp(utcNow);
				GameLogger.ErrorLog("Please check response from the server. no dateTimestamp has been detected");
			}
			else
			{
				dateTimestamp = result.dateTimestamp;
			}
			optionId = option.id;
			position = result.direction;
			rate = result.positionRate;
			currency = myCurrency;
		}

		public decimal GetRate()
		{
			return rate.Value;
		}

		public DateTime GetTakenTime()
		{
			return GameCommon.UnixTimeStampToDateTime(dateTimestamp.Value);
		}

		#region implemented abstract members of AppPlatformPositionBase
		
		public override bool IsValid ()
		{
			return Validate();
		}
		/// <summary>
		/// The nested checks accept only when all five values are present; amount, currency and
		/// customerId are not required.
		/// </summary>
		public bool Validate()
		{
			if(id.HasValue)
			{
				if(optionId.HasValue && position != null)
				{
					if(rate.HasValue)
					{
						if(dateTimestamp.HasValue)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		public override string GameId { get; set; }
		public override string PositionIdString
		{
			get
			{
				if(!id.HasValue)
				{
					return null;
				}
				return id.Value.ToString();
			}
		}
		#endregion
		public System.Decimal? amount
		{ 
			get;
			private set;
		}
		public System.Decimal? amountUSD
		{ 
			get;
			private set;
		}
		public LitJson.JsonData batStrategyId
		{ 
			get;
			private set;
		}
		public System.String currency
		{ 
			get;
			private set;
		}
		public System.Int64? customerId
		{ 
			get;
			private set;
		}
		public System.Int64? dateTimestamp
		{ 
			get;
			private set;
		}
		public LitJson.JsonData followMeTopTradersId
		{ 
			get;
			private set;
		}
		public System.Int64? id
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
		public System.Decimal? rate
		{ 
			get;
			private set;
		}
		public System.Decimal? rateUSD
		{ 
			get;
			private set;
		}
		public System.String sourcePlatform
		{ 
			get;
			private set;
		}
		public System.String status
		{ 
			get;
			private set;
		}
	}
}
