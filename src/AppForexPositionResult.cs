/*
 * Carries the result of opening a forex position: position id, direction, entry time with
 * timestamp, start rate, status and raw JSON errors and parameters. Only GameId is publicly
 * settable. AppPlatfromForexPosition's constructor reads its direction, rate, entry time and
 * position id.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class AppForexPositionResult : IJsonParsable, AppPositionResultBase
	{
		public AppForexPositionResult ()
		{
		}		
		public string GameId { get; set; }

		public System.Nullable<int> assetId { get; private set;}
		public string direction{ get; private set;}
		public System.Nullable<DateTime> entryTime{ get; private set;}
		public System.Nullable<long> entryTimeTimestamp{ get; private set;}
		public JsonData errors{ get; private set;}
		public JsonData Params{ get; private set;}
		public string positionId{ get; private set;}
		public decimal startRate{ get; private set;}
		public string status{ get; private set;}
	}
}
