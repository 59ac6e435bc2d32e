/*
 * Multi-step regulation registration popup. It holds three phase panels and a file-picker panel in
 * one layout and shows one of them at a time. The phase comes from the customer data when the
 * popup is opened through Pop(delay), or from server status messages raised by the connection's
 * OnRegulationStatusChanged event, whose JSON text HandleOnRegulationStatusChanged parses. The two
 * submit buttons on the phase 3 panel open the file picker, and mFileUploadSender remembers which
 * button asked. Picking or cancelling returns to phase 3 and passes the chosen FileInfo, or null,
 * back to that same upload slot.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIRegulationRegistrationPopup:GUIPopupBase
	{
		private GUIRegulationRegistrationPhase1Dialog mRegulationRegistration1Layout;
		private GUIRegulationRegistrationPhase2Dialog mRegulationRegistration2Layout;
		private GUIRegulationRegistrationPhase3Dialog mRegulationRegistration3Layout;
		private GUIRegulationRegistrationOpenFileDialog mRegulationRegistrationOpenFileDialog;

		private GUIButton mClose;
		private GUIImage mLabelImage;

		/// <summary>
		/// File chosen in the picker. It becomes null after a cancel and is handed back to phase 3
		/// together with mFileUploadSender.
		/// </summary>
		private FileInfo mFileInfoToUpload = null;
		/// <summary>
		/// The phase 3 upload slot, ID or address, that opened the picker, so the result goes back
		/// to the right slot.
		/// </summary>
		private GUISubmitLayout mFileUploadSender;

		public GUIRegulationRegistrationPopup (PrivotiaApplicationBase app)
			: base (app, AppLayoutNames.Unity_Login_Popup, app.Resources.DefultPopup)
		{

			// Clicks outside the popup don't dismiss it; the close button dismisses it through
			// PopBack.
			ExitOnOutsideClick = false;

			// Subscribed once for the popup's lifetime, so status messages that arrive while the
			// popup is hidden still drive Pop and the notifications.
			app.Model.Connection.OnRegulationStatusChanged+= HandleOnRegulationStatusChanged;

		}


		// Event SatusRegulation
		private void HandleOnRegulationStatusChanged (object sender, EventArgs e)
		{
			string regulationStatus = ((SimpleEventArgs)e).Arg;

			if (regulationStatus != null && regulationStatus.Length != 0) {

				IDictionary<string, JsonData> _response = JsonMapper.ToObject (regulationStatus).AsDictionary ();

				if (_response.Keys.Contains ("status") == true) {

					// The status and phase values are compared as text: status must read "true",
					// and phase "2" leads to Pop(0, "2"), which shows the phase 2 panel.
					if (_response ["status"].ToString () == "true") {

						if(_response.Keys.Contains ("phase") == true)
						{
							string phaseNumber = _response["phase"].ToString ();

							// Phases 1 to 3 open the matching panel with no delay. Phase "4", any
							// other value and a missing phase all show the same completion
							// notification.
							if(phaseNumber == "1" || phaseNumber == "2" || phaseNumber == "3")
							{
								Pop (0, phaseNumber);
							}
							else if(phaseNumber == "4")
							{
								Game.Model.ShowNotification ("ok", "RegulationComplete");
							}
							else
							{
								Game.Model.ShowNotification ("ok", "RegulationComplete");
							}
						}
						else
						{
							Game.Model.ShowNotification ("ok", "RegulationComplete");
						}


					} else {

						// A status other than "true", a missing status key or an empty payload all
						// lead to the failure notification.
						Game.Model.ShowNotification ("error", "RegulationFailed");

					}

				}

				else
				{
					Game.Model.ShowNotification ("error", "RegulationFailed");
				}


			} else {

				Game.Model.ShowNotification ("error", "RegulationFailed");
			}

		}


		protected override IGameDrawable LoadBackground(bool mirror)
		{
			// The label logo is refreshed whenever the background loads, so both come from the
			// current label.
			mLabelImage.DrawableName = Game.Model.GetLabelLogoDrawable();

			return Game.ResourceManager.GetDrawable(Game.Model.GetLabelBackgroundName(), new Rect());
		}

		public override string GUIType {
			get {
				return "UserDialog";
			}
		}

		public override void AddChildren ()
		{

			Layout.AddChild (mLabelImage = new GUIImage (Game, AppLayoutNames.Unity_Image_Logo_Placement));
			
			// All four panels share the "Fill" placement; Pop switches their Visible flags to
			// choose the one that shows.
			Layout.AddChild(mRegulationRegistration1Layout = new GUIRegulationRegistrationPhase1Dialog(Game, "Fill"));
			Layout.AddChild(mRegulationRegistration2Layout = new GUIRegulationRegistrationPhase2Dialog(Game, "Fill"));
			Layout.AddChild(mRegulationRegistration3Layout = new GUIRegulationRegistrationPhase3Dialog(Game, "Fill"));
			Layout.AddChild(mRegulationRegistrationOpenFileDialog = new GUIRegulationRegistrationOpenFileDialog(Game, "Fill"));

			Layout.AddChild (mClose = new GUIButton (Game, AppLayoutNames.Unity_Image_IconX, Game.Resources.SpriteSheetCommon.Unity_Image_IconX_Blue.Name));
			mClose.OnClick += CloseClick;

		}

		/// <summary>
		/// Picks the panel for a phase string. Values other than "1" to "4" change nothing.
		/// </summary>
		public void Pop (float delay, string phase)
		{
			if (phase == "1")
			{
				mRegulationRegistration1Layout.Start ();

				mRegulationRegistration1Layout.Visible = true;
				mRegulationRegistration2Layout.Visible = false;
				mRegulationRegistration3Layout.Visible = false;
				mRegulationRegistrationOpenFileDialog.Visible = false;
			}
			else if (phase == "2")
			{
				mRegulationRegistration2Layout.Start ();

				mRegulationRegistration2Layout.Visible = true;
				mRegulationRegistration1Layout.Visible = false;
				mRegulationRegistration3Layout.Visible = false;
				mRegulationRegistrationOpenFileDialog.Visible = false;
			}
			else if (phase == "3")
			{
				// Handlers are removed before Start and added again after it, so opening phase 3
				// repeatedly leaves one subscription per button. The null checks guard the removal
				// while the submit layouts don't exist yet.
				if (mRegulationRegistration3Layout.OpenFileId != null) {
					mRegulationRegistration3Layout.OpenFileId.Submit.OnClick -= HandleOnClickId;
				}

				if (mRegulationRegistration3Layout.OpenFileAddress != null) {
					mRegulationRegistration3Layout.OpenFileAddress.Submit.OnClick -= HandleOnClickAddress;
				}

				mRegulationRegistration3Layout.Start ();
				mRegulationRegistration3Layout.OpenFileId.Submit.OnClick += HandleOnClickId;
				mRegulationRegistration3Layout.OpenFileAddress.Submit.OnClick += HandleOnClickAddress;

				mRegulationRegistration3Layout.Visible = true;
				mRegulationRegistration1Layout.Visible = false;
				mRegulationRegistration2Layout.Visible = false;
				mRegulationRegistrationOpenFileDialog.Visible = false;
			}
			else if (phase == "4")
			{
				//Warning for Pending Approve

				if (Application.isEditor) {
					Pop (0, "3");
				} else {

					Game.Model.ShowNotification ("ok", "WaitingForApprove");
				}

			}

		}

		void HandleOnClickId ()
		{
			ShowOpenFileDialog (mRegulationRegistration3Layout.OpenFileId, EventArgs.Empty);
		}

		void HandleOnClickAddress ()
		{
			ShowOpenFileDialog (mRegulationRegistration3Layout.OpenFileAddress, EventArgs.Empty);
		}

		private void ShowOpenFileDialog (object sender, EventArgs e)
		{
			// Holds null if the sender isn't a GUISubmitLayout; both callers pass one of the phase
			// 3 submit layouts.
			mFileUploadSender = sender as GUISubmitLayout;

			// Same remove-then-add pattern as in phase 3, so opening the picker again doesn't
			// stack Select or Cancel handlers.
			mRegulationRegistrationOpenFileDialog.SelectFileButtons.Select.OnClick -= HandleOnClickSelectFileDialog;
			mRegulationRegistrationOpenFileDialog.SelectFileButtons.Cancel.OnClick -= HandleOnClickCancelFileDialog;

			mRegulationRegistrationOpenFileDialog.Start ();
			mRegulationRegistrationOpenFileDialog.Visible = true;

			mRegulationRegistrationOpenFileDialog.SelectFileButtons.Select.OnClick += HandleOnClickSelectFileDialog;
			mRegulationRegistrationOpenFileDialog.SelectFileButtons.Cancel.OnClick += HandleOnClickCancelFileDialog;

			mRegulationRegistration1Layout.Visible = false;
			mRegulationRegistration2Layout.Visible = false;
			mRegulationRegistration3Layout.Visible = false;
		}

		private void OpenFileDialogCallback ()
		{
			mFileInfoToUpload = mRegulationRegistrationOpenFileDialog.CurrentFileInfo;

			// This Start overload receives the file and the slot that asked for it, unlike the
			// parameterless overload that Pop uses, so the picked file reaches the panel.
			mRegulationRegistration3Layout.Start (mFileInfoToUpload, mFileUploadSender);

			mRegulationRegistration3Layout.Visible = true;
			mRegulationRegistration1Layout.Visible = false;
			mRegulationRegistration2Layout.Visible = false;
			mRegulationRegistrationOpenFileDialog.Visible = false;
		}

		private void HandleOnClickCancelFileDialog ()
		{
			//close
			mFileInfoToUpload = null;
			// Cancel follows the same path with a null file, so the slot is told that no file was
			// chosen.
			mRegulationRegistration3Layout.Start (mFileInfoToUpload, mFileUploadSender);
			mRegulationRegistration3Layout.Visible = true;
			mRegulationRegistration1Layout.Visible = false;
			mRegulationRegistration2Layout.Visible = false;
			mRegulationRegistrationOpenFileDialog.Visible = false;
		}

		private void HandleOnClickSelectFileDialog ()
		{
			OpenFileDialogCallback ();
		}

		public override void Pop (float delay)
		{
			base.Pop (delay);


			// Default when the lookup fails. A missing link anywhere in the chain, such as an
			// empty customers list or a missing key, throws, and the empty catch keeps "1". For
			// example, customerData holding phase "3" yields "3".
			string phase = "1";

			try
			{
				phase = Game.Model.CustomerData.data.customers[0].regulation.AsDictionary()["customerData"].AsDictionary()["phase"].ToString();
			}
			catch(Exception)
			{
			}


			Pop (delay, phase);
		} 

		private void CloseClick ()
		{
			PopBack ();
		}
	}
}
