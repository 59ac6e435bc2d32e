 /*
  * Checks a captcha value without a logged-in session. FillPostForm posts what GetCaptcha returns,
  * ProccessResponse sets CaptchaValid on that same ICaptchaValidateEnabled object, and OnDone
  * passes the object to the callback.
  */
 using System;
using LitJson;
 
 namespace AssemblyCSharp
{
	public class ValidateCaptchaAction : TakePlatformActionBase
	{
		private ICaptchaValidateEnabled mRequest;
		private Action<ICaptchaValidateEnabled> mCallback;
		
		public ValidateCaptchaAction (ICaptchaValidateEnabled request, Action<ICaptchaValidateEnabled> callback, IPlatformConnection connection)
			: base(connection)
		{
			mCallback = callback;
			mRequest = request;
		}
		
		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return String.Format (toFormat, 
			                      baseUrl);
		}
	
		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			
			form.AddField("captcha", mRequest.GetCaptcha());
			return true;
		}
		
		public override IJsonParsable CreateResponseObject ()
		{
			return new PlatformStringResult();
		}
		public override bool ProccessResponse (object result, string errors)
		{
			// Validity depends only on whether there is errors text. The parsed body is not
			// inspected, so a reply with status "false" but no errors text still counts as valid.
			if(errors == null)
			{
				mRequest.CaptchaValid = true;
			}
			else
			{
				mRequest.CaptchaValid = false;
			}
			return false;
		}

		public override bool RequiresLogin {
			get {
				return false;
			}
		}
		
		protected override bool IsDerivedValid {
			get {
				return true;
			}
		}
		
		public override string PlatformName {
			get { return String.Empty; }
		}
		
		public static string ActionId { get { return "ValidateCaptcha"; } }
		public override void OnDone ()
		{
			base.OnDone ();
			if (mCallback != null)
			{
				mCallback(mRequest);
			}
		}
		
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
