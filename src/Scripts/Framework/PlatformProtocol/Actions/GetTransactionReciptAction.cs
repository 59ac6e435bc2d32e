 /*
  * Fetches one transaction's receipt by id and type. The constructor checks that both are
  * non-blank, and FillPostForm posts them. ProccessResponse takes the "result" member out of the
  * raw JsonData reply, stores it on the shared AppTransactionReciptData, and then calls the
  * callback directly.
  */
 using System;
using LitJson;
 
 namespace AssemblyCSharp
{
	public class GetTransactionReciptAction : TakePlatformActionBase
	{
		private Action<AppTransactionReciptData> mCallback;
		private AppTransactionReciptData mData;
		private bool mIsValid;
		private PrivotiaApplicationBase mApp;
		
		public GetTransactionReciptAction (PrivotiaApplicationBase app, AppTransactionReciptData data, Action<AppTransactionReciptData> callback, IPlatformConnection connection)
			: base(connection)
		{
			mApp = app;
			mData = data;
			mCallback = callback;
			// Validity is fixed here. Null data, or a null or whitespace-only Id or Type, makes
			// the action invalid.
			mIsValid = true;
			if (mData == null) {
				mIsValid = false;
			}
			else
			{
				if (mData.Id == null || mData.Id.Trim().Length == 0)
				{
					mIsValid = false;
				}	
				if (mData.Type == null || mData.Type.Trim().Length == 0)
				{
					mIsValid = false;
				}	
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
			form.AddField("id", mData.Id);
			form.AddField("type", mData.Type);
			return true;
		}
		
		public override IJsonParsable CreateResponseObject ()
		{
			// A plain JsonData keeps the reply as generic JSON, and only its "result" member is
			// read.
			return new JsonData();
		}
	
		public override bool ProccessResponse (object result, string errors)
		{
			mData.Errors = errors;
			if (errors == null)
			{
				// If the cast or the lookup of "result" throws, Recipt becomes null and Errors
				// becomes the key "errorNetworkError".
				try
				{
					JsonData parsed = (JsonData)result;
					mData.Errors = null;
					mData.Recipt = parsed["result"];
				}
				catch (Exception)
				{
					mData.Recipt = null;
					mData.Errors = "errorNetworkError";
				}
			}
			else
			{
				// Errors already holds the errors text, assigned at the top of the method.
				mData.Recipt = null;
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
		
		public static string ActionId { get { return "TransactionRecipt"; } }
		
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
