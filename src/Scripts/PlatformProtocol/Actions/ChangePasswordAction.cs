 /*
  * Changes the password. The request is checked once at construction. FillPostForm then posts the
  * current password, the new one and its repeat, together with an updatePassword flag. The reply
  * is written into the AppChangePasswordRequestData, and OnDone passes that object to the
  * callback.
  */
 using System;
using LitJson;
 
 namespace AssemblyCSharp
{
	public class ChangePasswordAction : TakePlatformActionBase
	{
		private AppChangePasswordRequestData mRequest;
		private Action<AppChangePasswordRequestData> mCallback;
		private bool mIsValid;
		
		public ChangePasswordAction (AppChangePasswordRequestData request, Action<AppChangePasswordRequestData> callback, IPlatformConnection connection)
			: base(connection)
		{
			mRequest = request;
			mCallback = callback;
			// A null request or a failing IsValid marks the action invalid, and this result holds
			// for the action's whole lifetime.
			mIsValid = true;
			if (mRequest == null) {
				mIsValid = false;
			}
			else if(!mRequest.IsValid())
			{
				mIsValid = false;
			}
		}
		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return String.Format (toFormat, 
			                      baseUrl, 
			                      connection.CurrentLanguage);
		}

		public override bool ParseErrors {
			get {
				return true;
			}
		}
	
		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			// The request's Password field is posted as the old password, and NewPassword as the
			// replacement.
			form.AddField("oldPassword", mRequest.Password);
			form.AddField("password", mRequest.NewPassword);
			form.AddField("repeatPassword", mRequest.RepeatPassword);
			form.AddField("updatePassword", 1);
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
				mRequest.Message = errors;
				mRequest.HasErrors = true;
				return false;
			}
			mRequest.Errors = resultParsed.errors;
			// A field-error object on its own also counts as failure here, as do errors text and
			// status "false".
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
				// On success, Message changes only when the server sent result text.
				if (resultParsed.result != null)
				{
					mRequest.Message = resultParsed.result;
				}
				mRequest.HasErrors = false;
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
		
		public static string ActionId { get { return "ChangePassword"; } }
		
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
