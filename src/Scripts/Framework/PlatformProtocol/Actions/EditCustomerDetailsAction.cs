 /*
  * Updates the customer's e-mail, name, country and phone. The request is validated once in the
  * constructor and posted with an updateAccount flag. The reply is written back onto the
  * AppCustomerDetailsDataRequest before OnDone hands it to the callback. Data exposes that same
  * object, so readers of Data see what ProccessResponse stored. In this request, Errors holds a
  * message string and FieldErrors holds the per-field error object.
  */
 using System;
using LitJson;
 
 namespace AssemblyCSharp
{
	public class EditCustomerDetailsAction : TakePlatformActionBase, IUpdateDetailsAction
	{
		private AppCustomerDetailsDataRequest mRequest;
		private Action<AppCustomerDetailsDataRequest> mCallback;
		/// <summary>
		/// Fixed at construction; later changes to the request do not affect it.
		/// </summary>
		private bool mIsValid;
		
		public EditCustomerDetailsAction (AppCustomerDetailsDataRequest request, Action<AppCustomerDetailsDataRequest> callback, IPlatformConnection connection)
			: base(connection)
		{
			mRequest = request;
			mCallback = callback;
			mIsValid = true;
			// A null request, or one whose IsValid returns false, makes the action invalid.
			if (mRequest == null || !mRequest.IsValid())
			{
				mIsValid = false;
			}
		}
		
		public AppCustomerDetailsDataRequest Data {
			get {
				return mRequest;
			}
		}
		
		public override bool ParseErrors {
			get {
				return true;
			}
		}
		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return String.Format (toFormat, 
			                      baseUrl, 
			                      connection.CurrentLanguage);
		}
	
		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			form.AddField("email", mRequest.Email);
			form.AddField("FirstName", mRequest.FirstName);
			form.AddField("LastName", mRequest.LastName);
			form.AddField("Country", mRequest.CountryCode);
			form.AddField("Phone", mRequest.Phone);
			// A marker field, sent with the value 1 on every update.
			form.AddField("updateAccount", 1);
			return true;
		}
		
		public override IJsonParsable CreateResponseObject ()
		{
			return new PlatformStringResult();
		}
	
		public override bool ProccessResponse (object result, string errors)
		{
			PlatformStringResult resultParsed = (PlatformStringResult)result;
			if (resultParsed == null)
			{
				mRequest.Errors = null;
				mRequest.Errors = errors;
				mRequest.IsSucceful = false;
				return false;
			}
			// Field errors are stored even when the reply goes on to count as a success.
			mRequest.FieldErrors = resultParsed.errors;
			// Unlike the deposit action, a field-error object alone does not mark failure; only
			// errors text or status "false" does.
			if(errors != null || resultParsed.status == "false")
			{
				if (resultParsed.result != null)
				{
					mRequest.Errors = resultParsed.result;
				}	
				else
				{
					try
					{
						// With no result text, the message comes from the "amount" entry of the
						// errors object. If that lookup or cast throws, the raw errors text is
						// used instead.
						mRequest.Errors = (string)resultParsed.errors["amount"];
					}
					catch (Exception)
					{
						mRequest.Errors = errors;
					}
				}
				mRequest.FieldErrors = resultParsed.errors;
				mRequest.IsSucceful = false;
			}
			else
			{
				mRequest.IsSucceful = true;
			}
			return false;
		}
		
		public override void OnDone ()
		{
			base.OnDone ();
			if (mCallback != null)
			{
				mCallback (mRequest);
			}
		}
	
		protected override bool IsDerivedValid {
			get {
				return mIsValid;
			}
		}
		
		public override string PlatformName {
			get { return String.Empty; }
		}
		
		public static string ActionId { get { return "UpdatePersonalDetails"; } }
		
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
