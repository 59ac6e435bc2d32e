/*
 * Fetches expired positions for one game with a GET request, so every parameter goes into the URL.
 * FormatUrl fills the template from the stored arguments and from the NewPlatformConnection's
 * SpotSession, and FillPostForm adds nothing. ProccessResponse wraps the parsed
 * AppExpiredPositionsObject into ExpiredPositionsEventsArgs for the callback, or null when there
 * is errors text. PlatformName returns the game id.
 */
using System;
 
 namespace AssemblyCSharp
{
	public class GetExpiredPositionsAction : TakePlatformActionBase
	{
		 private string mGameId;
		 private int mMin;
		 private int mLimit;
		 private int? mAssetId;
		 private DateTime? mDate;
		 private Action<ExpiredPositionsEventsArgs> mCallback;
		 private bool isValid = true;
		 
		 public GetExpiredPositionsAction (string gameId, int from, int limit, int? asset, DateTime? date, Action<ExpiredPositionsEventsArgs> callback, IPlatformConnection connection)
		 	:base(connection)
		 {
			 mGameId = gameId;
			 mMin = from;
			 mDate = date;
			 mLimit = limit;
			 mAssetId = asset;
			 mCallback = callback;
			 // A non-positive limit makes the action invalid; from, date and asset are not
			 // checked.
			 if (limit <= 0){
				 isValid = false;
			 }
		 }

		 public override bool IsPost {
			 get {
				 return false;
			 }
		 }
		 
		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			NewPlatformConnection newConn = connection as NewPlatformConnection; 
			if (newConn == null)
			{
				// Any connection that is not a NewPlatformConnection yields a null URL, since
				// SpotSession is read from that type.
				return null;
			}
			string date;
			string asset;
			
			// Absent filters are sent as the text "false". A date becomes yyyyMMdd, with no
			// separators.
			if (mDate != null) {
				date = mDate.Value.ToString("yyyyMMdd");
			} else {
				date = "false";
			}

			if (mAssetId != null) {
				asset = mAssetId.Value.ToString();
			} else {
				asset = "false";
			}
			string gameName = mGameId;
			// Upper-cases the first letter, so "binary" becomes "Binary". gameName[0] requires a
			// non-empty game id.
			gameName = char.ToUpper(gameName[0]) + gameName.Substring(1);

			GameLogger.DebugLog("format", toFormat);
			// Placeholders: {0} base URL, {1} from, {2} limit, {3} date, {4} asset, {5} session,
			// {6} game name.
			return String.Format(toFormat, baseUrl, mMin, mLimit, date, asset, newConn.SpotSession, gameName);
		}
	
		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			return false;
		}

		public override IJsonParsable CreateResponseObject ()
		{
			return new AppExpiredPositionsObject();
		}
		
		
		public override bool ProccessResponse (object result, string errors)
		{
			// With no callback, the reply is dropped without being read.
			if (mCallback != null)
			{
				GameLogger.DebugLog("ExpiredAction", "done");
			 	// The as-cast yields null for an object of another type, and errors text forces
			 	// null as well.
			 	AppExpiredPositionsObject ret = (result as AppExpiredPositionsObject);
				if (errors != null)
				{
					ret = null;
					GameLogger.DebugLog("ExpiredAction", errors);
				}
				GameLogger.DebugLog("ExpiredAction", ret);
				mCallback(new ExpiredPositionsEventsArgs(this, mGameId, errors, ret));
			}
			return false;
		}
		
		
		protected override bool IsDerivedValid {
			get {
				return isValid;
			}
		}
		
		public override string PlatformName {
			get { return mGameId; }
		}
		
		public static string ActionId { get { return "ExpiredPositions"; } }
		
		public override string ActionName {
			get {
				return ActionId;
			}
		}
		
		public override bool ForceSecure {
			get {
				return false;
			}
		}

	}

}
