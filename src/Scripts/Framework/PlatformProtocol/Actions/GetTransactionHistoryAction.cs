 /*
  * Fetches a page of banking transactions. The AppTransactionHistoryData supplies paging, the time
  * range and the type, and FillPostForm turns them into post fields. ProccessResponse stores the
  * BankingHistoryResult and calls the callback directly, because this class has no OnDone
  * override. The same data object carries both the inputs and the outputs.
  */
 using System;
using LitJson;
 
 namespace AssemblyCSharp
{
	public class GetTransactionHistoryAction : TakePlatformActionBase
	{
		private Action<AppTransactionHistoryData> mCallback;
		private AppTransactionHistoryData mData;
		private bool mIsValid;
		
		public GetTransactionHistoryAction (AppTransactionHistoryData data, Action<AppTransactionHistoryData> callback, IPlatformConnection connection)
			: base(connection)
		{
			mData = data;
			mCallback = callback;
			// Only a null data object makes the action invalid; the field values are not checked.
			mIsValid = true;
			if (mData == null) {
				mIsValid = false;
			}
		}

		public override bool IsPost {
			get {
				return true;
			}
		}
		
		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return String.Format (toFormat, 
			                      baseUrl);
		}
	
		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			// limitOffset is filled from MaxCount, and limitStart from StartOffset.
			form.AddField("limitStart", mData.StartOffset);
			form.AddField("limitOffset", mData.MaxCount);
			// A missing bound is sent as 0. A set bound is sent as "yyyy-MM-dd HH:mm:ss", with no
			// time zone conversion here.
			if (!mData.From.HasValue)
			{
				form.AddField("startTime", 0);
			}
			else
			{
				form.AddField("startTime", mData.From.Value.ToString("yyyy-MM-dd HH:mm:ss"));
			}
			if (!mData.To.HasValue)
			{
				form.AddField("endTime", 0);
			}
			else
			{
				form.AddField("endTime", mData.To.Value.ToString("yyyy-MM-dd HH:mm:ss"));
			}

			form.AddField("pageNum", mData.PageNum);
			// A null or whitespace-only type is sent as 0.
			if (mData.Type == null || mData.Type.Trim().Length == 0)
			{
				form.AddField("type", 0);
			}
			else
			{
				form.AddField("type", mData.Type);	
			}
			
			return true;
		}
		
		public override IJsonParsable CreateResponseObject ()
		{
			return new BankingHistoryResult();
		}
	
		public override bool ProccessResponse (object result, string errors)
		{
			// Errors is overwritten on every reply, including with null on success.
			mData.Errors = errors;
			if (errors == null)
			{
				// The result is cast only when there is no errors text; an object of another type
				// would throw InvalidCastException.
				mData.Result = (BankingHistoryResult)result;
			}
			else
			{
				mData.Result = null;
			}
			if (mCallback != null)
			{
				mCallback(mData);
			}
			return false;
		}
		
		protected override bool IsDerivedValid {
			get {
				return mIsValid;
			}
		}
		
		public override string PlatformName {
			get { return String.Empty; }
		}
		
		public static string ActionId { get { return "TransactionHistory"; } }
		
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
