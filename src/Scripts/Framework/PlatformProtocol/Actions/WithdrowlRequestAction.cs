 /*
  * Submits a withdrawal request. FillPostForm posts the amount, the fixed action "addWithdrawal"
  * and the payment method. The reply is written onto the AppWithdrawalRequestData, and OnDone
  * passes that object to the callback.
  */
 using System;
using LitJson;
 
 namespace AssemblyCSharp
{
	public class WithdrawlRequestAction : TakePlatformActionBase
	{
		private AppWithdrawalRequestData mRequest;
		private Action<AppWithdrawalRequestData> mCallback;
		public WithdrawlRequestAction (AppWithdrawalRequestData request, Action<AppWithdrawalRequestData> callback, IPlatformConnection connection)
		:base(connection)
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
			// Uses FormatSimpleDecimal, while the deposit action uses FormatSimpleDecimalDeposit.
			form.AddField("amount", PrivotiaApplicationBase.FormatSimpleDecimal(mRequest.Amount));
			form.AddField("action", "addWithdrawal");
			form.AddField("paymentMethod", mRequest.PaymentMethod);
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
				// No parsed body: FieldErrors is left as it was, and only Message and HasError
				// change.
				mRequest.Message = errors;
				mRequest.HasError = true;
				return false;
			}
			// Copied on every parsed reply, so field errors are present even on success; they do
			// not by themselves mark failure.
			mRequest.FieldErrors = resultParsed.errors;
			// Fails on errors text or status "false". The message is the result text if present,
			// otherwise the errors text, which may be null.
			if(errors != null || resultParsed.status == "false")
			{
				if (resultParsed.result != null)
				{
					mRequest.Message = resultParsed.result;
				}
				else
				{
					mRequest.Message = errors;
				}
				mRequest.FieldErrors = resultParsed.errors;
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
				return true;
			}
		}

		public override bool ParseErrors {
			get {
				return true;
			}
		}
		
		public override string PlatformName {
			get { return String.Empty; }
		}
		
		public static string ActionId { get { return "WithdrawlAction"; } }
		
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
