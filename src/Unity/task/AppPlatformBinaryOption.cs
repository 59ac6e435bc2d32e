/*
 * Describes a binary option offered on an asset: its time window, rates, profit and loss, position
 * counts, timing limits, rule id and several flags, all set privately and not assigned in this
 * class. IsValid checks a subset of these values, and GetId returns the id as text or null.
 * App60SecPlatformPosition takes assetId, loss, id, profit and ruleId from an option, and
 * AppBinaryPlatformPosition takes id and GameId.
 */
using System;

namespace AssemblyCSharp
{
	public class AppPlatformBinaryOption : AppPlatformOptionBase, IJsonParsable
	{    
		public System.String VIPGroup
		{ 
			get;
			private set;
		}
		public System.Int32? assetId
		{ 
			get;
			private set;
		}
		public System.Boolean? bmoSuspended
		{ 
			get;
			private set;
		}
		public System.Int32? callPositionsAmount
		{ 
			get;
			private set;
		}
		public System.Int32? callPositionsNum
		{ 
			get;
			private set;
		}
		public System.Boolean? color
		{ 
			get;
			private set;
		}
		public System.Int64? id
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
		public System.Decimal? endRate
		{ 
			get;
			private set;
		}
		public System.Decimal? endTradePrice
		{ 
			get;
			private set;
		}
		public System.Decimal? loss
		{ 
			get;
			private set;
		}
		public System.Int32? maxBuyOutTime
		{ 
			get;
			private set;
		}
		public System.Decimal? multiplier
		{ 
			get;
			private set;
		}
		public System.Int32? noPositionTime
		{ 
			get;
			private set;
		}
		public System.Int32? noRolloverTime
		{ 
			get;
			private set;
		}
		/// <summary>
		/// App60SecPlatformPosition does not read this value; it derives its length from the
		/// position's own timestamps.
		/// </summary>
		public System.Int64? optionLength
		{ 
			get;
			private set;
		}
		public System.Int32? optionType
		{ 
			get;
			private set;
		}
		public System.Int64? ownedBy
		{ 
			get;
			private set;
		}
		public System.Decimal? pricePer
		{ 
			get;
			private set;
		}
		public System.Decimal? priceTick
		{ 
			get;
			private set;
		}
		public System.Decimal? profit
		{ 
			get;
			private set;
		}
		public System.Int32? putPositionsAmount
		{ 
			get;
			private set;
		}
		public System.Int32? putPositionsNum
		{ 
			get;
			private set;
		}
		public System.Int32? lastPositionTime
		{ 
			get;
			private set;
		}
		public System.Decimal? goalRate
		{ 
			get;
			private set;
		}
		public System.Int64? ruleId
		{ 
			get;
			private set;
		}
		public System.Boolean? sixtySeconds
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
		public System.String status
		{ 
			get;
			private set;
		}
		public System.Boolean? suspended
		{ 
			get;
			private set;
		}
		public System.Boolean? wo
		{ 
			get;
			private set;
		}
		public System.DateTime? lastUpdateDate
		{ 
			get;
			private set;
		}
		#region implemented abstract members of AppPlatformOptionBase
		
		/// <summary>
		/// Checks presence only. Flags such as suspended and bmoSuspended, and values like ruleId
		/// or multiplier, are not required, so a suspended option still passes.
		/// </summary>
		public override bool IsValid ()
		{
			if(!assetId.HasValue)
			{ 
				return false;
			}
			if(!startDateTimestamp.HasValue || !endDateTimestamp.HasValue)
			{ 
				return false;
			}
			
			if(!startDate.HasValue || !endDate.HasValue)
			{ 
				return false;
			}
			if(!id.HasValue)
			{ 
				return false;
			}
			if(!noPositionTime.HasValue || !noRolloverTime.HasValue)
			{ 
				return false;
			}
			if(!optionLength.HasValue)
			{ 
				return false;
			}
			// wo must be present, but either true or false passes.
			if(!wo.HasValue)
			{ 
				return false;
			}
			if(!profit.HasValue || !loss.HasValue)
			{ 
				return false;
			}
			return true;
		}
		public override string GameId { 
			get;
			set;
		}
		
		/// <summary>
		/// Returns the id as text, or null when it is missing.
		/// </summary>
		public override string GetId()
		{
			if (id.HasValue)
			{
					return id.Value.ToString();
			}
			return null;
		}
		#endregion
	}
}
