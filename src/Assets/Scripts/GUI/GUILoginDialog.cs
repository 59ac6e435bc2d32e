/*
 * Builds the login form and fills it from PlayerPrefs on Open when "remember password" was on. On
 * submit it checks the fields, then raises Login with an "email" and "password" dictionary and
 * shows the loading state. Failures come back through DisplayErrorMessage. The new-account and
 * forgot-password buttons only raise their events, so listeners switch the page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	// The login page of the user popup: email (or account number) and password, "remember password", the links to
	// a new account and to a forgotten password. Login hands the entered fields on, keyed as the server takes them.
	public class GUILoginDialog : GUILayoutPanel
	{
		/// <summary>
		/// The flag is 1 when "remember password" was ticked at the last submit. The other two keys
		/// hold the email and password stored at that submit.
		/// </summary>
		private const string SavePasswordKey = "LoginSavePassword";
		private const string SavedEmailKey = "LoginEmail";
		private const string SavedPasswordKey = "LoginPassword";

		private GUILabel mCaption;
		private GUIButton mNewAccount;
		private GUIListPanel mForm;
		private GUICheckField mEmail;
		private GUICheckField mPassword;
		private GUISavePasswordLayout mSavePassword;
		private GUIButton mForgotPassword;
		private GUISubmitLayout mSubmit;

		public event Action<Dictionary<string, string>> Login;
		public event Action ForgotPassword;
		public event Action NewAccount;

		public GUILoginDialog(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Open_Account_Popup)
		{
			AddChild(mCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.LoginDialogCaptionFont));
			mCaption.Alignment = TextAnchor.MiddleLeft;
			mCaption.SetResourceText("login");
			AddChild(mNewAccount = new GUIButton(app, AppLayoutNames.Unily_Label_SubCaption));
			mNewAccount.SetTextResources(app.Resources.LoginDialogForgotPasswordButtonFont, TextAnchor.MiddleLeft, "newAccount");
			mNewAccount.MakeUnderlined();

			mForm = new GUIListPanel(app, AppLayoutNames.Unity_List_Fields);
			mForm.Proportional = true;

			mForm.AddChild(mEmail = new GUICheckField(app, string.Empty));
			mEmail.SetInputValidator(new GUIFieldInputValidator(app, mEmail.Field, mEmail.Error, (int)AppPlatformFieldType.emailOrCustomerId));
			mEmail.Field.SetFontInfo(app.Resources.LoginDialogTextFieldFont);
			mEmail.Error.SetFontInfo(app.Resources.LoginDialogTextFieldErrorFont);

			mForm.AddChild(mPassword = GUICheckField.CreateCheckPassword(app, string.Empty));
			mPassword.SetInputValidator(new GUIFieldInputValidator(app, mPassword.Field, mPassword.Error, (int)AppPlatformFieldType.password));
			mPassword.Field.EmptyText = "password";
			mPassword.Field.SetFontInfo(app.Resources.LoginDialogTextFieldFont);
			mPassword.Error.SetFontInfo(app.Resources.LoginDialogTextFieldErrorFont);

			mForm.AddChild(mSavePassword = new GUISavePasswordLayout(app));

			var forgotLine = new GUILayoutPanel(app, AppLayoutNames.Unity_Conatiner_Line_Password);
			forgotLine.AddChild(mForgotPassword = new GUIButton(app, AppLayoutNames.Unity_Label_Change_Password, null));
			mForgotPassword.SetTextResources(app.Resources.LoginDialogForgotPasswordButtonFont, TextAnchor.MiddleRight, "forgotPassword");
			mForgotPassword.MakeUnderlined();
			mForm.AddChild(forgotLine);

			mForm.AddChild(mSubmit = new GUISubmitLayout(app, string.Empty, "login"));
			mSubmit.Submit.SetFontInfo(app.Resources.LoginDialogButtonFont);
			AddChild(mForm);

			mEmail.TabIndex = 0;
			mPassword.TabIndex = 1;
			mSubmit.TabIndex = 2;
			IsTabEndPoint = true;
			mDefaultEnter = mSubmit.Submit;

			mSubmit.Submit.OnClick += SubmitClick;
			mNewAccount.OnClick += () => { if (NewAccount != null) NewAccount(); };
			mForgotPassword.OnClick += () => { if (ForgotPassword != null) ForgotPassword(); };
		}

		public void Open()
		{
			// The hint follows the configuration, but the value is sent under the "email" key
			// either way.
			mEmail.Field.EmptyText = Game.Config.loginByCustomerId ? "accountNumber" : "email";
			// Fields are filled only when the flag is 1. Otherwise both start empty, even if older
			// values remain in prefs.
			bool saved = PlayerPrefs.GetInt(SavePasswordKey, 0) == 1;
			mSavePassword.CheckBox.Toogle(saved);
			mEmail.Field.Text = saved ? PlayerPrefs.GetString(SavedEmailKey, string.Empty) : string.Empty;
			mPassword.Field.Text = saved ? PlayerPrefs.GetString(SavedPasswordKey, string.Empty) : string.Empty;
			mEmail.ClearError();
			mPassword.ClearError();
			mSubmit.ToogleLoading(false);
		}

		public void Close()
		{
			mSubmit.ToogleLoading(false);
			// An unticked box empties the password on close, while the email stays in its field.
			if (!mSavePassword.CheckBox.IsToggled)
			{
				mPassword.Field.Text = string.Empty;
			}
			mEmail.ClearError();
			mPassword.ClearError();
		}

		// the server refused the login (the term of its answer)
		public void DisplayErrorMessage(string term)
		{
			mSubmit.ToogleLoading(false);
			// Whatever field the term concerns, it shows under the password field, and the submit
			// button leaves its loading state.
			mPassword.Error.SetResourceText(term);
		}

		private void SubmitClick()
		{
			mEmail.InputValidator.Apply();
			mPassword.InputValidator.Apply();
			if (!mEmail.InputValidator.IsValid() || !mPassword.InputValidator.IsValid())
			{
				return;
			}
			string email = mEmail.Field.Text.Trim();
			// Unlike the email, the password is not trimmed, so leading and trailing spaces stay
			// part of it.
			string password = mPassword.Field.Text;
			// Prefs are written at submit, before the server answers, so a refused login still
			// saves or clears them.
			RememberPassword(email, password);
			mSubmit.ToogleLoading(true);
			if (Login != null)
			{
				// The "email" key also carries an account number when the configuration logs in by
				// customer id.
				Login(new Dictionary<string, string> { { "email", email }, { "password", password } });
			}
		}

		private void RememberPassword(string email, string password)
		{
			// Unticking stores empty strings as well as 0, so a previously saved password is
			// overwritten.
			if (mSavePassword.CheckBox.IsToggled)
			{
				PlayerPrefs.SetInt(SavePasswordKey, 1);
				PlayerPrefs.SetString(SavedEmailKey, email);
				PlayerPrefs.SetString(SavedPasswordKey, password);
			}
			else
			{
				PlayerPrefs.SetInt(SavePasswordKey, 0);
				PlayerPrefs.SetString(SavedEmailKey, string.Empty);
				PlayerPrefs.SetString(SavedPasswordKey, string.Empty);
			}
		}
	}
}
