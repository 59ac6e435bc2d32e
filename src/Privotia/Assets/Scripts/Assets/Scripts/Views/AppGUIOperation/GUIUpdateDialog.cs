/*
 * OpenModal reads its parameter once. It picks the layout, the message term and whether Cancel
 * shows, and stores the choice in mForce for the two click handlers to read later. mShown makes
 * OnClose fire once for each opening, when the pop-back animation runs. Approve opens the update
 * address, where a saved UpdateUrl preference wins over the configured one.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// Asks the user to update the application: "Force" leaves only the update (which quits), "Prompt" lets them go on.
	public class GUIUpdateDialog : GUISimpleDialogBase, IEventModalView
	{
		private bool mForce;
		private bool mShown;

		public new event Action OnClose;

		public GUIUpdateDialog(PrivotiaApplicationBase app)
			: base(app, AppLayoutNames.Unity_Popup_Confirmation, "update")
		{
		}

		protected override void AddChildren()
		{
			base.AddChildren();
			SetAproveTerm("update");
			SetCancelTerm("Close");
		}

		public override string GUIType
		{
			get { return "UpdateDialog"; }
		}

		public override void OpenModal(string param)
		{
			// Any parameter other than "Force", null included, gives the optional two-button
			// prompt.
			mForce = param == "Force";
			if (mForce)
			{
				mButtons.SetOneButtonLayout();
				mLayout.FillNotification(Game.Resources.SpriteSheetCommon.Unity_Image_Refresh.Name, "updateRequired");
			}
			else
			{
				mButtons.SetTwoButtonLayout();
				mLayout.FillNotification(Game.Resources.SpriteSheetCommon.Unity_Image_Refresh.Name, "updateAvailable");
			}
			mButtons.CancelButton.Visible = !mForce;
			base.OpenModal(param);
			mShown = true;
		}

		public override void AnimatePopBack(GUIComponentAnimation animation)
		{
			base.AnimatePopBack(animation);
			if (mShown)
			{
				mShown = false;
				if (OnClose != null)
				{
					OnClose();
				}
			}
		}

		public override void SetFill()
		{
		}

		protected override void ApproveClick()
		{
			Application.OpenURL(PlayerPrefs.GetString("UpdateUrl", Game.Config.NewVersionUrl));
			if (mForce)
			{
				Application.Quit();
			}
			else
			{
				Close();
			}
		}

		protected override void CancelClick()
		{
			// Under Force a cancel does nothing, so the dialog stays up until the update is
			// chosen.
			if (!mForce)
			{
				Close();
			}
		}
	}
}
