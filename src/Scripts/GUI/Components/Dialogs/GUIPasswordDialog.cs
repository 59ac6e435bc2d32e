/*
 * Change-password popup with a password layout and approve/cancel buttons. The approve button is
 * enabled only when the new password is non-blank and matches the repeat field. Approving sends
 * the request through the account model. The pending request is kept in a field, so only the
 * callback for the latest request updates the layout. Initialize must be called once to hook login
 * and logout, and each of them clears the form.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIPasswordDialog : GUICaptionDialog, IMVCItem, IView
	{
		private GUIChangePasswordLayout mLayout;
		private GUIDialogButtonLayout mButtons;
		/// <summary>
		/// Request currently waiting for a reply, or null when none is pending; Result compares
		/// against it.
		/// </summary>
		private AppChangePasswordRequestData mRequest;

		public GUIPasswordDialog (PrivotiaApplicationBase app): base (app, AppLayoutNames.Unity_Popup_Confirmation, "changePassword")
		{
			ExitOnOutsideClick = true;
			Caption.CloseButton.Visible = true;
		}
		public void Clear()
		{
			mLayout.Clear ();
		}

		public override void SetFill ()
		{
		}


		/// <summary>
		/// Subscribes to connection events; call once, since each call adds another pair of
		/// handlers.
		/// </summary>
		public void Initialize(){
			Game.Model.Connection.OnLoggedOut += OnLoggedOut;
			Game.Model.Connection.OnLoggedIn += OnLoggedIn;
		}


		void OnLoggedOut (object sender, System.EventArgs e)
		{
			Clear (); 
		}

		void OnLoggedIn (object sender, PlatformLoggedInEventArgs e)
		{
			Clear (); 
		}


		/// <summary>
		/// Children are created here rather than in the constructor, so the field and button
		/// handlers are wired as soon as the layout exists.
		/// </summary>
		protected override void AddChildren ()
		{
			base.AddChildren ();
			ListPanel.AddChild (mLayout = new GUIChangePasswordLayout(Game, string.Empty));
			ListPanel.AddChild (mButtons = new GUIDialogButtonLayout(Game));

			mLayout.NewPassword.Field.TextChanged += TextChange;
			mLayout.RepeatPassword.Field.TextChanged += TextChange;

			mButtons.ApproveButton.SetTextResources (Game.Resources.PasswordDialogFont,TextAnchor.MiddleCenter, "approve");
			mButtons.CancelButton.SetTextResources (Game.Resources.PasswordDialogFont,TextAnchor.MiddleCenter, "cancel");
			mButtons.CancelButton.OnClick += Close;
			mButtons.ApproveButton.OnClick += aproveClick;
	
		}

		private void SetButtonEnabled(bool val){
			if (val) {
				mButtons.ApproveButton.Alpha = 1;
				mButtons.ApproveButton.Enabled = true;
			} else {
				mButtons.ApproveButton.Alpha = 0.3f;
				mButtons.ApproveButton.Enabled = false;
			}
		}

		/// <summary>
		/// Disables first, then re-enables only if both checks pass. "  " fails the trimmed blank
		/// check. "abc" against "abc" passes, but "abc " against "abc" does not, because the match
		/// compares the untrimmed text.
		/// </summary>
		void TextChange (object sender, System.EventArgs e)
		{
			SetButtonEnabled(false);
			if (mLayout.NewPassword.Field.Text.Trim ().Length == 0) {
				return;
			}
			if (mLayout.NewPassword.Field.Text == mLayout.RepeatPassword.Field.Text) {
				SetButtonEnabled(true);
			}

		}

		void aproveClick ()
		{
			mRequest = mLayout.CreateRequest ();

			// Buttons are hidden while the request is pending so it cannot be resent. Result shows
			// them again only when errors come back. After success they stay hidden until the next
			// Open.
			Game.Model.MyAccountModel.ChangePassword (mRequest, Result);
			mButtons.Visible = false;

		}

		void Result (AppChangePasswordRequestData request)
		{
			if (mRequest != request) {
				return;
			}

			// A reply for an older request is ignored because it no longer matches mRequest.
			GameLogger.DebugLog ("request errors", request.Errors);
			if (request.Errors != null) {
				mLayout.SetError (request.Errors);
				mButtons.Visible = true;

			} else {
				// With no errors and no server message, the "errorNetworkError" resource key is
				// shown instead.
				string msg = request.Message ?? "errorNetworkError";
				mLayout.SetMessage (msg);
			}
			mRequest = null;
		}

		/// <summary>
		/// Each opening restores the buttons and starts with approve disabled until TextChange sees
		/// valid input.
		/// </summary>
		public void Open ()
		{
			Pop ();
			mButtons.Visible = true;
			SetButtonEnabled(false);

			mLayout.SetInput ();
		}

		public void Close(){
			PopBack ();
		}

		public override string GUIType {
			get {
				return "passwordDialog";
			}
		}
	}
}
