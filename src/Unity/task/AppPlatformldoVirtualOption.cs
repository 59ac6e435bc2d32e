/*
 * Part of a partial virtual option class with an asset, lot choices as raw JSON, a time window
 * with timestamps, contract limits, step values, timing limits and a rule id. It implements GameId
 * and GetId, which returns the string id as it is, so the result is null when the id is absent.
 */
using System;

namespace AssemblyCSharp
{
	public partial class AppPlatformldoVirtualOption : AppPlatformOptionBase, IJsonParsable
	{
		#region implemented abstract members of AppPlatformOptionBase

		public override string GameId { get; set; }

		#endregion

		public System.Int32? assetId
		{ 
			get;
			private set;
		}
		/// <summary>
		/// This stays raw JSON; nothing in this class converts it.
		/// </summary>
		public LitJson.JsonData availableNumLots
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

		public override string GetId ()
		{
			return id;
		}
	
		public System.String id
		{ 
			get;
			private set;
		}
		public System.Decimal? intervalMultiplier
		{ 
			get;
			private set;
		}
		public System.Int32? lastPositionTime
		{ 
			get;
			private set;
		}
		public System.Int32? maxNumContracts
		{ 
			get;
			private set;
		}
		public System.Int32? minNumContracts
		{ 
			get;
			private set;
		}
		public System.Int32? noPositionTime
		{ 
			get;
			private set;
		}
		public System.Int64? ruleId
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
		public System.Decimal? step
		{ 
			get;
			private set;
		}
		public System.Int32? stepPriority
		{ 
			get;
			private set;
		}
	}
}
