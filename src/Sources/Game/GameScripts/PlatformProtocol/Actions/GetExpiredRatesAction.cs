/*
 * Fetches expired rates with a POST request, always for page 1. The same paging, asset and date
 * values go both into the URL template and into the form fields. ProccessResponse hands the parsed
 * AppExpiredRatesObject to the callback inside ExpiredRatesEventArgs, or null when there is errors
 * text.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class GetExpiredRatesAction : TakePlatformActionBase
	{
		private int mMin;
		private int mLimit;
		private int? mAssetId;
		private DateTime? mDate;
		private Action<ExpiredRatesEventArgs> mCallback;
		private bool isValid = true;
		/// <summary>
		/// Never changed, so every request asks for page 1.
		/// </summary>
		private int mPage = 1;

		public GetExpiredRatesAction (int from, int limit, int? asset, DateTime? date, Action<ExpiredRatesEventArgs> callback, IPlatformConnection connection)
			:base(connection)
		{
			mMin = from;
			mDate = date;
			mLimit = limit;
			mAssetId = asset;
			mCallback = callback;
			// A non-positive limit makes the action invalid.
			if (limit <= 0){
				isValid = false;
			}
		}

		public override bool IsPost {
			get {
				return true;
			}
		}

		public override string PlatformName {
			get { return String.Empty; }
		}
		
		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			NewPlatformConnection newConn = connection as NewPlatformConnection; 
			if (newConn == null)
			{
				// Without a NewPlatformConnection, no URL is built.
				return null;
			}
			string date;
			string asset;
			
			if (mDate != null) {
				// The format yyyy-M-dd pads the day but not the month: month 3, day 5 gives
				// "-3-05".
				date = mDate.Value.ToString("yyyy-M-dd");
			} else {
				date = "false";
			}
			
			if (mAssetId != null) {
				asset = mAssetId.Value.ToString();
			} else {
				// A missing asset becomes "0" here, whereas the positions action sends "false".
				asset = "0";
			}
			// Placeholders: {0} base URL, {1} from, {2} limit, {3} page, {4} asset, {5} date.
			return String.Format(toFormat, baseUrl, mMin, mLimit, mPage, asset, date);
		}

		public override bool FillPostForm ( HttpEnabledConnection.PlatformRequest form , IPlatformConnection connection )
		{
			form.AddField("limitStart", mMin);
			form.AddField("limitOffset", mLimit);
			form.AddField("pageNum", mPage);

			if (mAssetId == null)
			    form.AddField("assetId", 0);
			else
				form.AddField("assetId",  mAssetId.Value);

			// With no date, today's UTC date is built with no padding at all: month 3, day 5 gives
			// "-3-5", which differs from the padded yyyy-M-dd form used for a given date.
			if (mDate == null)
				form.AddField("endDate", DateTime.UtcNow.Year.ToString() + "-" + DateTime.UtcNow.Month.ToString() + "-" + DateTime.UtcNow.Day.ToString());
			else
				form.AddField("endDate", mDate.Value.ToString("yyyy-M-dd"));
			
			return true;
		}

		public override IJsonParsable CreateResponseObject ()
		{
			return new AppExpiredRatesObject();
		}
		
		public override bool ProccessResponse (object result, string errors)
		{
			if (mCallback != null)
			{
				AppExpiredRatesObject ret = (result as AppExpiredRatesObject);
				if (errors != null)
				{
					ret = null;
				}
				mCallback(new ExpiredRatesEventArgs(this, errors, ret));
			}
			return false;
		}
		
		
		protected override bool IsDerivedValid {
			get {
				return isValid;
			}
		}

		public static string ActionId { get { return "ExpiredRates"; } }
		
		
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
