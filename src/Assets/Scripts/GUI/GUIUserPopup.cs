/*
 * Login popup that holds three panels in one layout: login, forgot password and create account. It
 * shows one at a time and passes the login panel's credentials on through its own Login event.
 * Opening waits until the connection is initialized. When the config forces a login screen, the
 * popup refuses to close and hides its close button until the user is logged in. Create-account
 * and forgot-password clicks open configured web URLs instead of the local panels when such URLs
 * are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIUserPopup:GUIPopupBase, ILoginInput, ILoginView
	{
		public event Action<Dictionary<string, string>>Login;
		private GUILoginDialog mLoginDialog;
		private GUIForgotPasswordDialog mForgotPassword;
		private GUICreateAccountDialog mCreateAccountLayout;
		
		private GUIButton mClose;

		private GUIImage mLabelImage;

		public GUIUserPopup(PrivotiaApplicationBase app)
			:base(app, AppLayoutNames.Unity_Login_Popup, app.Resources.DefultPopup)
		{
			// Clicks outside don't dismiss the popup; closing goes through the X button or
			// IViewBase.Close.
			ExitOnOutsideClick = false;
		}
		
		public GUIUserPopup(PrivotiaApplicationBase app, string name, string layoutName, GUIPopupInfo info, bool top) :
		base(app,name, layoutName, info, top)
		{
		}

		#region ILoginView implementation
		
		void ILoginView.DisplayErrorMessage (string term)
		{
			mLoginDialog.DisplayErrorMessage(term);
		}

		void IViewBase.Open()
		{
			// start only when game is initializatly ready
			if (!Game.Model.Connection.IsInitilzied) {
				return;
			}
			  

			Pop ();
			// Each opening resets the popup to the login panel and hides the other two.
			mLoginDialog.Open ();
			mLoginDialog.Visible = true;
			mForgotPassword.Visible = false;
			mCreateAccountLayout.Visible = false;
		}

		#endregion
		

		void IViewBase.Close()
		{
			// stay open on force open
			if (Game.Config.ForcedLoginScreen && !Game.Model.Connection.IsLoggedIn) {
				return;
			}

			PopBack();
			mLoginDialog.Close();
		}

		
		

		protected override IGameDrawable LoadBackground(bool mirror)
		{
			mLabelImage.DrawableName = Game.Model.GetLabelLogoDrawable();

			return Game.ResourceManager.GetDrawable(Game.Model.GetLabelBackgroundName(), new Rect());
		}
		


		public override string GUIType 
		{
			get 
			{
				return "UserDialog";
			}
		}
		
		public override void AddChildren ()
		{

			Layout.AddChild (mLabelImage = new GUIImage (Game, AppLayoutNames.Unity_Image_Logo_Placement));
			
			Layout.AddChild(mLoginDialog = new GUILoginDialog(Game, "Fill"));
			Layout.AddChild(mForgotPassword = new GUIForgotPasswordDialog(Game, "Fill"));
			Layout.AddChild(mCreateAccountLayout = new GUICreateAccountDialog(Game, "Fill"));
			
			
			Layout.AddChild(mClose = new GUIButton(Game, AppLayoutNames.Unity_Image_IconX, Game.Resources.SpriteSheetCommon.Unity_Image_IconX_Blue.Name));
			// Passes the login panel's credentials dictionary on unchanged through this popup's
			// Login event.
			mLoginDialog.Login += (Dictionary<string, string> obj) => 
			{
                if(Login != null)
                {
                    Login(obj);
                }
			};
			mLoginDialog.ForgotPassword += ForgotPasswordClick;
			// Both secondary panels return to the login panel through the same LoginClick.
			mForgotPassword.Login += LoginClick;
			mLoginDialog.NewAccount += CreateAccountClick;
			mClose.OnClick += CloseClick;
			mCreateAccountLayout.Login += LoginClick;
		}
		
		private void CloseClick()
		{
			// stay open on force open
			if (Game.Config.ForcedLoginScreen && !Game.Model.Connection.IsLoggedIn) {
				return;
			}

			PopBack();
		}
		
		private void LoginClick()
		{
			mLoginDialog.Visible = true;
			mCreateAccountLayout.Visible = false;
			mForgotPassword.Visible = false;
		}
		
		private void CreateAccountClick()
		{
			// The local create-account panel is used when no web URL is configured or
			// ForceLocalRegulation is set; otherwise the URL opens externally.
			if(Game.Model.Config.ForceWebOpenAccountUrl == null
			   || Game.Model.Config.ForceWebOpenAccountUrl == string.Empty || Game.Config.ForceLocalRegulation)
			{
				mCreateAccountLayout.Start();
				mCreateAccountLayout.Visible = true;
				mLoginDialog.Visible = false;
				mForgotPassword.Visible = false;
			}
			else
			{
				Application.OpenURL(Game.Model.Config.ForceWebOpenAccountUrl);
			}
		}
		
		private void ForgotPasswordClick()
		{
			// A value of "-" counts as unset, so the local forgot-password panel is shown instead.
			if(Game.Config.ForgotPasswordRedirectUrl != null && Game.Config.ForgotPasswordRedirectUrl.Length > 0 && Game.Config.ForgotPasswordRedirectUrl != "-")
			{
				Application.OpenURL(Game.Config.ForgotPasswordRedirectUrl);
			}
			else
			{
				mLoginDialog.Visible = false;
				mCreateAccountLayout.Visible = false;
				mForgotPassword.Visible = true;
				mForgotPassword.Start();
			}
		}

		public void Initialize()
		{
			// With a forced login screen, the close button is hidden at initialization and after
			// logout and reappears on login, matching the guards in Close and CloseClick.
			Game.Model.Connection.OnInitialized += (object sender, EventArgs e) => {
			 
			
			// in case the logout is open
			if (Game.Config.ForcedLoginScreen) {
				mClose.Visible = false;
			}

			};

			Game.Model.UserModel.OnLoggedIn += (object sender, PlatformLoggedInEventArgs e) => {
				 
				// OPen close butto non user avaialble
				mClose.Visible = true;
				
			};

			Game.Model.UserModel.OnLoggedOut += (object sender, EventArgs e) => {
				 
				// in case the logout is open
				if (Game.Config.ForcedLoginScreen) {
					mClose.Visible = false;
				}

			};
		}
	}
}
