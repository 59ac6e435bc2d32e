/*
 * Part of a partial one-touch option class: asset, direction, sale and trade windows with
 * timestamps, goal rate as text, id, profit and loss, unit limits and price, status, trade result
 * and flags. It implements GameId and GetId, which returns the numeric id as text or null when it
 * is absent.
 */
using System;

namespace AssemblyCSharp
{
	public partial class AppPlatfromOneTouchOption : AppPlatformOptionBase, IJsonParsable
	{
		#region implemented abstract members of AppPlatformOptionBase
		
		public override string GameId { get; set; }
		public override string GetId ()
		{
			if (id.HasValue)
			{
				return id.Value.ToString();
			}
			return null;
		}
		#endregion
		public System.Int32? assetId
		{ 
			get;
			private set;
		}
		public System.String direction
		{ 
			get;
			private set;
		}
		public System.Boolean? dissapear
		{ 
			get;
			private set;
		}
		public System.DateTime? endSaleTime
		{ 
			get;
			private set;
		}
		public System.Int64? endSaleTimeTimestamp
		{ 
			get;
			private set;
		}
		public System.DateTime? endTradeTime
		{ 
			get;
			private set;
		}
		public System.Int64? endTradeTimeTimestamp
		{ 
			get;
			private set;
		}
		/// <summary>
		/// goalRate is kept as text here, while AppPlatformBinaryOption stores its goalRate as a
		/// decimal.
		/// </summary>
		public System.String goalRate
		{ 
			get;
			private set;
		}
		public System.Int64? id
		{ 
			get;
			private set;
		}
		public System.Int32? loss
		{ 
			get;
			private set;
		}
		public System.Int32? maxUnits
		{ 
			get;
			private set;
		}
		/// <summary>
		/// profit and loss are whole numbers in this class, unlike the decimal values in
		/// AppPlatformBinaryOption.
		/// </summary>
		public System.Int32? profit
		{ 
			get;
			private set;
		}
		public System.DateTime? startSaleTime
		{ 
			get;
			private set;
		}
		public System.Int64? startSaleTimeTimestamp
		{ 
			get;
			private set;
		}
		public System.DateTime? startTradeTime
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
		public System.String tradeResult
		{ 
			get;
			private set;
		}
		public System.Decimal? unitPrice
		{ 
			get;
			private set;
		}
	}
}
