/*
 * Server data for one sixty-second position: customer, position text, rate, option, amount,
 * status, id, expiry with timestamps, and raw JSON provider and trader values.
 * App60SecPlatformPosition's constructor copies amount, rate, expiry, position, id, status and
 * dateTimestamp from it.
 */
using System;

namespace AssemblyCSharp
{
	public class App60SecPositionData : IJsonParsable
	{
		public App60SecPositionData ()
		{
		}
		public System.Nullable<long> customerId { get; private set;}
		public string position{ get; private set;}
		public Nullable<decimal> rate{ get; private set;}
		public Nullable<long> optionId{ get; private set;}
		public Nullable<decimal> amount{ get; private set;}
		public string status{ get; private set;}
		public LitJson.JsonData providerIdZT{ get; private set;}
		public LitJson.JsonData providerNameZT{ get; private set;}
		public LitJson.JsonData followMeTopTradersId{ get; private set;}
		public Nullable<long> id{ get; private set;}
		public Nullable<System.DateTime> expiryDate{ get; private set;}
		public Nullable<long> dateTimestamp{get; private set;}
		public Nullable<long> expiryDateTimestamp{get; private set;}
	}
}
