/*
 * Checks email and captcha locally, then sends an AppForgotPasswordRequest through the user model
 * and waits for Done. mRequest holds the request in flight, and Done ignores any answer that is
 * not for it. On success it shows a notification, empties the email field and goes back to login.
 * On failure it shows the server's field errors, or a general notification when there are none,
 * and fetches a new captcha.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// The forgotten password page of the user popup: email and captcha go to the server, which mails a link to set a
	// new password (at the configuration's password address); Login goes back to the login page.
	public class GUIForgotPasswordDialog : GUILayoutPanel
	{
		private GUILabel mCaption;
		private GUIButton mBackToLogin;
		private GUIListPanel mForm;
		private GUICheckField mEmail;
		private GUICaptchaContainer mCaptcha;
		private GUISubmitLayout mSubmit;
		/// <summary>
		/// The request awaiting an answer, or null. Done compares it by reference.
		/// </summary>
		private AppForgotPasswordRequest mRequest;

		public event Action Login;

		public GUIForgotPasswordDialog(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Open_Account_Popup)
		{
			AddChild(mCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.ForgotPasswordDialogCaptionFont));
			mCaption.Alignment = TextAnchor.MiddleLeft;
			mCaption.SetResourceText("forgotPassword");
			AddChild(mBackToLogin = new GUIButton(app, AppLayoutNames.Unily_Label_SubCaption));
			mBackToLogin.SetTextResources(app.Resources.ForgotPasswordDialogRememberPasswordButtonFont, TextAnchor.MiddleLeft, "login");
			mBackToLogin.MakeUnderlined();

			mForm = new GUIListPanel(app, AppLayoutNames.Unity_List_Fields);
			mForm.Proportional = true;

			mForm.AddChild(mEmail = new GUICheckField(app, string.Empty));
			mEmail.SetInputValidator(new GUIFieldInputValidator(app, mEmail.Field, mEmail.Error, (int)(GUIFieldInputValidator.InputTypeId.Email)));
			mEmail.Field.EmptyText = "email";
			mEmail.Field.SetFontInfo(app.Resources.ForgotPasswordDialogTextFieldFont);
			mEmail.Error.SetFontInfo(app.Resources.ForgotPasswordDialogTextFieldErrorFont);

			mForm.AddChild(mCaptcha = new GUICaptchaContainer(app, string.Empty));
			mCaptcha.SetInputValidator(new GUIFieldInputValidator(app, mCaptcha.CaptchaInput, mCaptcha.Error, (int)(GUIFieldInputValidator.InputTypeId.Captcha)));
			mCaptcha.SetFontInfo(app.Resources.ForgotPasswordDialogTextFieldFont, app.Resources.ForgotPasswordDialogTextFieldErrorFont);

			mForm.AddChild(mSubmit = new GUISubmitLayout(app, string.Empty, "send"));
			mSubmit.Submit.SetFontInfo(app.Resources.ForgotPasswordDialogButtonFont);
			AddChild(mForm);

			mEmail.TabIndex = 0;
			mCaptcha.TabIndex = 1;
			mSubmit.TabIndex = 2;
			IsTabEndPoint = true;
			mDefaultEnter = mSubmit.Submit;

			mSubmit.Submit.OnClick += SubmitClick;
			mBackToLogin.OnClick += RaiseLogin;
		}

		// shown: a fresh captcha, no errors
		public void Start()
		{
			// Clearing the pending request makes Done drop any late answer that belongs to an
			// earlier visit.
			mRequest = null;
			mEmail.ClearError();
			mCaptcha.ClearError();
			mCaptcha.RetriveCaptcha();
			mSubmit.ToogleLoading(false);
		}

		private void RaiseLogin()
		{
			// Leaving for login also abandons any request still on its way.
			mRequest = null;
			if (Login != null)
			{
				Login();
			}
		}

		private void SubmitClick()
		{
			mEmail.InputValidator.Apply();
			mCaptcha.InputValidator.Apply();
			// Apply runs on both validators before the test, so the captcha field shows its error
			// even when the email already fails.
			if (!mEmail.InputValidator.IsValid() || !mCaptcha.InputValidator.IsValid())
			{
				return;
			}
			// With no current language, "en" chooses the address of the password link.
			string language = Game.Model.Connection.CurrentLanguage ?? "en";
			mRequest = new AppForgotPasswordRequest(mEmail.Field.Text.Trim(), mCaptcha.CaptchaInput.Text.Trim(), Game.Config.GetPasswordAuthUrl(language));
			mSubmit.ToogleLoading(true);
			Game.Model.UserModel.ForgotPassword(mRequest, Done);
		}

		private void Done(AppForgotPasswordRequest request)
		{
			// An answer for an older request, or one arriving after Start or Login cleared
			// mRequest, is ignored, and the loading state stays as it is.
			if (request != mRequest)
			{
				return;
			}
			mRequest = null;
			mSubmit.ToogleLoading(false);
			if (!request.HasErrors)
			{
				// The server's message wins over the local "passwordSent" term.
				Game.Model.ShowNotification("ok", request.Message ?? "passwordSent");
				mEmail.Field.Text = string.Empty;
				RaiseLogin();
				return;
			}
			string emailError = FirstError(request.Errors, "email");
			string captchaError = FirstError(request.Errors, "captcha");
			if (emailError != null)
			{
				mEmail.Error.SetResourceText(emailError);
			}
			if (captchaError != null)
			{
				mCaptcha.SetError(captchaError);
			}
			if (emailError == null && captchaError == null)
			{
				Game.Model.ShowNotification("error", request.Message ?? "errorNetworkError");
			}
			// Every failure fetches a new captcha, whether or not it had field errors.
			mCaptcha.RetriveCaptcha();
		}

		/// <summary>
		/// Reads errors as a JSON object keyed by field name. For example, {"email":["a","b"]}
		/// gives "a", an empty array gives null, and a non-array value gives its ToString().
		/// </summary>
		private static string FirstError(LitJson.JsonData errors, string key)
		{
			if (errors == null || !errors.IsObject)
			{
				return null;
			}
			LitJson.JsonData e;
			if (!errors.AsDictionary().TryGetValue(key, out e) || e == null)
			{
				return null;
			}
			if (e.IsArray)
			{
				return e.Count > 0 ? e[0].ToString() : null;
			}
			return e.ToString();
		}
	}
}
