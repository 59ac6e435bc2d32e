 /*
  * Deposits money from a saved card. FillPostForm posts the formatted amount, the CVV and the fund
  * id. ProccessResponse parses the reply as a PlatformStringResult into the shared
  * AppDepositeRequestData, and OnDone gives that object to the callback. IsDerivedValid asks the
  * request for IsValid on each read, so the request's current state decides validity, not its
  * state at construction.
  */
 using System;
using LitJson;
 
 namespace AssemblyCSharp
{
	public class DepositeCreditCardAction : TakePlatformActionBase
	{
		private AppDepositeRequestData mRequest;
		private Action<AppDepositeRequestData> mCallback;
		public DepositeCreditCardAction (AppDepositeRequestData request, Action<AppDepositeRequestData> callback, IPlatformConnection connection)
			: base(connection)
		{
			mRequest = request;
			mCallback = callback;
		}
		
		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return String.Format (toFormat, 
			                      baseUrl,
			                      connection.CurrentLanguage);
		}
	
		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			// The amount goes through the deposit-specific formatter; the withdrawal action uses
			// FormatSimpleDecimal instead.
			form.AddField("amount", PrivotiaApplicationBase.FormatSimpleDecimalDeposit(mRequest.Amount));
			// The field name contains a slash and is sent exactly as written.
			form.AddField("CVV2/PIN", mRequest.CVV);
			form.AddField("fundId", mRequest.FundId);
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
				// No parsed body: field errors are cleared and the raw errors text becomes the
				// message.
				mRequest.Errors = null;
				mRequest.Message = errors;
				mRequest.HasError = true;
				return false;
			}
			mRequest.Errors = resultParsed.errors;
			// A field-error object on its own also counts as failure. The message falls back from
			// the result text to the errors text and can end up null.
			if(errors != null || mRequest.Errors != null || resultParsed.status == "false")
			{
				if (resultParsed.result != null)
				{
					mRequest.Message = resultParsed.result;
				}
				else
				{
					mRequest.Message = errors;
				}
				mRequest.HasError = true;
			}
			else
			{
				if (resultParsed.result != null)
				{
					mRequest.Message = resultParsed.result;
				}
				mRequest.HasError = false;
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
				return mRequest.IsValid();
			}
		}
		
		public override string PlatformName {
			get { return String.Empty; }
		}
		
		public static string ActionId { get { return "DepositeCreditCard"; } }
		
		public override string ActionName {
			get {
				return ActionId;
			}
		}
		
		public override bool ParseErrors {
			get {
				return true;
			}
		}
		
		public override bool ForceSecure {
			get {
				return true;
			}
		}
	}
}
