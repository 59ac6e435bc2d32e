/*
 * Result of placing a binary position: asset, date and end date with timestamps, direction, raw
 * JSON errors and parameters, position ids, payout figures, rate, type and status. The main
 * constructor of AppBinaryPlatformPosition reads positionId, positionPayout, dateTimestamp,
 * direction and positionRate from it. GameId is the only property with a public setter.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class AppBinaryPositionResult : IJsonParsable, AppPositionResultBase
	{
        public AppBinaryPositionResult()
		{
		}
		public string GameId { get; set; }

		public System.Nullable<int> assetId
		{ 
			get;
			private set;
		}
		public System.Nullable<DateTime> date
		{ 
			get;
			private set;
		}
		public System.Nullable<long> dateTimestamp
		{ 
			get;
			private set;
		}
		public string direction
		{ 
			get;
			private set;
		}
		public System.Nullable<DateTime> endDate
		{ 
			get;
			private set;
		}
		public JsonData errors
		{ 
			get;
			private set;
		}
		public JsonData Params
		{ 
			get;
			private set;
		}
		public System.Nullable<int> leveratePositionId
		{ 
			get;
			private set;
		}
		public System.Nullable<long> positionDate
		{ 
			get;
			private set;
		}
		public System.Nullable<long> positionId
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> positionPayout
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> positionRate
		{ 
			get;
			private set;
		}
		public string positionType
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> potentialPayout
		{ 
			get;
			private set;
		}
		public string status
		{ 
			get;
			private set;
		}
	}
}
