 /*
  * Requests a password reset without a logged-in session. FillPostForm posts the e-mail, the
  * captcha, an auth URL and a confirmEmail flag. ProccessResponse records the outcome on the
  * AppForgotPasswordRequest, and OnDone hands that object to the callback.
  */
 using System;
using LitJson;
 
 namespace AssemblyCSharp
{
	public class ForgotPasswordAction : TakePlatformActionBase
	{
		private AppForgotPasswordRequest mRequest;
		private Action<AppForgotPasswordRequest> mCallback;
		
		public ForgotPasswordAction (AppForgotPasswordRequest request, Action<AppForgotPasswordRequest> callback, IPlatformConnection connection)
			: base (connection)
		{
			mRequest = request;
			mCallback = callback;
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
			form.AddField("captcha", mRequest.Captcha);
			form.AddField("passwordAuthUrl", mRequest.AuthUrl);
			// Sent as 1 on every request.
			form.AddField("confirmEmail", 1);
			return true;
		}
		
		public override bool RequiresLogin {
			get {
				return false;
			}
		}
		
		public override IJsonParsable CreateResponseObject ()
		{
			return new PlatformStringResult();
		}
		public override void OnDone ()
		{
			base.OnDone ();
			if (mCallback != null)
			{
				mCallback(mRequest);
			}
		}
		public override bool ProccessResponse (object result, string errors)
		{
			PlatformStringResult resultParsed = (PlatformStringResult)result;
			// No parsed body: field errors are cleared, the raw errors text becomes the message,
			// and HasErrors is set.
			if (resultParsed == null)
			{
				mRequest.Errors = null;
				mRequest.Message = errors;
				mRequest.HasErrors = true;
				return false;
			}
			
			mRequest.Errors = resultParsed.errors;
			// Errors text, a field-error object or status "false" each means failure. The result
			// text is preferred over the errors text for the message.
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
				mRequest.HasErrors = true;
			}
			else
			{
				// On success, Message is overwritten only when the server sent result text;
				// otherwise it keeps its earlier value.
				if (resultParsed.result != null)
				{
					mRequest.Message = resultParsed.result;
				}
				mRequest.HasErrors = false;
			}
			return false;
		}
		
		protected override bool IsDerivedValid {
			get {
				return true;
			}
		}
		
		public override string PlatformName {
			get { return String.Empty; }
		}
		
		public static string ActionId { get { return "ForgotPassword"; } }
		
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
