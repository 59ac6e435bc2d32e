/*
 * Shows the network error popup with a reload button and, in the two-button layout, an update
 * button. Text comes from PlayerPrefs with English fallbacks. When the app's terms load, each
 * found term is both shown and written to PlayerPrefs, so later displays before the terms load use
 * the last loaded wording. Reload asks the quality model to reconnect. Update opens the update URL
 * and quits the application.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIConnectionErrorDialog : GUISimpleDialogBase
	{
		bool mUseUpdateButton;

		public GUIConnectionErrorDialog (PrivotiaApplicationBase app)
			: base (app, AppLayoutNames.Unity_Popup_Confirmation, string.Empty)
		{
			// Starts in the two-button layout, so the cancel button acts as the update button.
			SetButtonsLayout (false);
			((PrivotiaApplication)app).TermsLoaded += TermsLoaded;
		}

		void TermsLoaded ()
		{
			// Each term found is cached in PlayerPrefs under its own key and then applied to the
			// matching label or button.
			if (Game.ResourceManager.HasTerm ("errorNetworkError")) {
				PlayerPrefs.SetString ("errorNetworkError", Game.ResourceManager.GetStringResource ("errorNetworkError").Data);
				Caption.SetText (Game.ResourceManager.InternalGetStringResource ("errorNetworkError"));
			}
			if (Game.ResourceManager.HasTerm ("errorCheckInternetConnection")) {
				PlayerPrefs.SetString ("errorCheckInternetConnection", Game.ResourceManager.InternalGetStringResource ("errorCheckInternetConnection"));
				mLayout.SetText (Game.ResourceManager.InternalGetStringResource ("errorCheckInternetConnection"));
			}
			if (Game.ResourceManager.HasTerm ("update")) {
				PlayerPrefs.SetString ("update", Game.ResourceManager.InternalGetStringResource ("update"));
				mButtons.CancelButton.SetText (Game.Resources.SimpleDialogBaseFont, TextAnchor.MiddleCenter, Game.ResourceManager.InternalGetStringResource ("update"));
			}
			if (Game.ResourceManager.HasTerm ("reload")) {
				String txt = Game.ResourceManager.InternalGetStringResource ("reload");
				// A reload text that is empty or only spaces is neither cached nor applied, and
				// the button keeps its current text.
				if (txt != null && txt.Trim ().Length > 0) {
					PlayerPrefs.SetString ("reload", Game.ResourceManager.InternalGetStringResource ("reload"));
					mButtons.ApproveButton.SetText (Game.Resources.SimpleDialogBaseFont, TextAnchor.MiddleCenter, Game.ResourceManager.InternalGetStringResource ("reload"));
				}
			} else {
				// Without a reload term, the cached text or "Reload" is used.
				mButtons.ApproveButton.SetText (Game.Resources.SimpleDialogBaseFont, TextAnchor.MiddleCenter, PlayerPrefs.GetString ("reload", "Reload"));
			}
		}

		public override void SetFill ()
		{
		}

		protected override void ApproveClick ()
		{
			Game.Model.QualityModel.ReattemptConnection ();
			Close ();
		}

		protected override void CancelClick ()
		{
			// In the two-button layout this button is the update button. The URL comes from
			// PlayerPrefs "UpdateUrl", or from the config when that key is absent.
			if (mUseUpdateButton) {
				Application.OpenURL (PlayerPrefs.GetString ("UpdateUrl", Game.Config.NewVersionUrl));
				Application.Quit ();
			} else {
				Close ();
			}
		}

		#region implemented abstract members of GUIView

		public override string GUIType {
			get {
				return "ConnectionErrorDialog";
			}
		}

		#endregion

		/// <summary>
		/// True gives one visible button (reload) and turns off the update behaviour; false shows
		/// both buttons. Either way all texts are reset from PlayerPrefs.
		/// </summary>
		public void SetButtonsLayout (bool makeSingleButtonLayout)
		{
			if (makeSingleButtonLayout) {
				mUseUpdateButton = false;
				mButtons.SetOneButtonLayout ();
				mButtons.CancelButton.Visible = false;
			} else {
				mUseUpdateButton = true;

				mButtons.SetTwoButtonLayout ();
				mButtons.CancelButton.SetText (Game.Resources.SimpleDialogBaseFont, TextAnchor.MiddleCenter, PlayerPrefs.GetString ("update", "Update"));
				mButtons.CancelButton.Visible = true;
			}

			// The fallback strings apply only when TermsLoaded has never cached the key.
			Caption.SetText (PlayerPrefs.GetString ("errorNetworkError", "Network Error"));
			mLayout.FillNotification (null, string.Empty);
			mLayout.SetText (PlayerPrefs.GetString ("errorCheckInternetConnection", "Click reload to try again. If the problem persists try to update to a newer version."));

			mButtons.ApproveButton.SetText (Game.Resources.SimpleDialogBaseFont, TextAnchor.MiddleCenter, PlayerPrefs.GetString ("reload", "Reload"));

		}
	}
}
