/*
 * Price response carrying status, payout, expiry rate and payout id. IsValid needs payout,
 * expiryRate and payoutId but not status. ValidToString reports which of the three are present,
 * for use when the check fails.
 */
using System;

namespace AssemblyCSharp
{

	public class AppBinaryBMOGetPriceResponse : AppPriceResponseBase, ILoggable, IJsonParsable
	{
        public AppBinaryBMOGetPriceResponse()
		{
		}

		public string status
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> payout
		{ 
			get;
			private set;
		}
		public System.Nullable<decimal> expiryRate
		{ 
			get;
			private set;
		}
		public System.Nullable<long> payoutId
		{ 
			get;
			private set;
		}

		public override bool IsValid ()
		{
			return ( payout.HasValue && expiryRate.HasValue && payoutId.HasValue);
		}

		/// <summary>
		/// With only payout set, this yields "valid error AppBinaryBMOGetPriceResponse
		/// payout.HasValue True expiryRate.HasValue False payoutId.HasValue False".
		/// </summary>
		public string ValidToString ()
		{
			return "valid error AppBinaryBMOGetPriceResponse payout.HasValue "+ payout.HasValue + " expiryRate.HasValue " + expiryRate.HasValue 
				+ " payoutId.HasValue " + payoutId.HasValue;
		}
	}
}
