/*
 * Confirmation popup that asks the user to finish the regulation process. Its approve button sends
 * the user on through an auto-login request, an external redirect URL or the in-app registration
 * popup. Open and OpenModal only set the cancel-button text before handing over to the base class,
 * which records whether the dialog is modal. ApproveClick reads that flag to decide whether the
 * dialog closes itself afterwards.
 */
using System;

namespace AssemblyCSharp
{
	public class GUIRegulationDialog:GUISimpleDialogBase
	{
		public GUIRegulationDialog (PrivotiaApplicationBase app):
		base(app, AppLayoutNames.Unity_Popup_Confirmation, string.Empty)
		{

		}

		public event Action OnRegulationClick;
		
		protected override void AddChildren ()
		{
			base.AddChildren ();

			// The icon and message term are fixed here, which is why SetFill has nothing to refill
			// each time the dialog opens.
			mLayout.FillNotification (Game.Resources.SpriteSheetCommon.Unity_Image_X.Name, "pleaseFinishRegulationProcess");
			SetAproveTerm("regulationRegistrationStatusPendingPopupButtonContinue");
		}
		
		public override void SetFill ()
		{}
		
		public override void Open ()
		{
			// The cancel term is set before base.Open so the button is already relabelled when the
			// popup shows.
			SetCancelTerm("regulationRegistrationStatusPendingPopupButtonNotnow");
			base.Open ();
		}
		public override void OpenModal(string param)
		{
			SetCancelTerm("Close");
			base.OpenModal(param);
		}
		protected override void ApproveClick()
		{

			AppPlatfromCustomerSpecificData regulationData = Game.Model.CustomerSpecificData;

			// Without customer-specific data there is nothing to complete, so a modal instance
			// closes and a non-modal one stays as it is.
			if (regulationData == null || regulationData.id == null) {

				if (IsModal) {
					Close ();
				}
				return;
			} else {
				// Check Regulation With Redirect URL
				// With Auth
				//Autologin
				if (Game.Config.RegulationRedirectAutoLoginURL != null && Game.Config.RegulationRedirectAutoLoginURL != "-" &&  Game.Config.RegulationRedirectAutoLoginURL != string.Empty) {
					Game.Model.Connection.GetAuthKeyRequestForRegulation ();
				} else {
						string url = Game.Config.redirectCompleteRegulationURL;

						// A URL of only whitespace counts as missing. ForceLocalRegulation sends
						// the user to the in-app registration popup even when a URL exists.
						if (url != null && url.Trim ().Length > 0 && !Game.Config.ForceLocalRegulation) {

							UnityEngine.Application.OpenURL (url);
							GameLogger.DebugLog ("Open URL: " + url);
						} else {
							Close ();
							((PrivotiaApplication)Game).MainScreen.RegulationRegistrationDialog.Pop ();

						}
				}
		}
			// Every branch reaches this point except the early return for missing data, so a modal
			// dialog closes once the approve action has started.
			if (IsModal) {
				Close ();
			}
		}
		
		private void RegulationStatusChanged(){

			((PrivotiaApplication)Game).MainScreen.RegulationRegistrationDialog.Pop();
		}

		protected override void CancelClick()
		{
			Close();
		}

		public override string GUIType 
		{
			get 
			{
				return "RegulationDialog";
			}
		}
	}
}
