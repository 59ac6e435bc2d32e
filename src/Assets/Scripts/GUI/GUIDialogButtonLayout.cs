/*
 * Builds both buttons as children in the two-button layout. SetOneButtonLayout and
 * SetTwoButtonLayout only swap the named layout resource that places them; the buttons and their
 * handlers stay the same.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	// The button row at the bottom of a dialog: approve and cancel side by side, or approve alone across the row.
	public class GUIDialogButtonLayout : GUILayoutPanel
	{
		public GUIButton ApproveButton { get; private set; }
		public GUIButton CancelButton { get; private set; }

		/// <summary>
		/// Without a name, the panel gets an empty string as its name.
		/// </summary>
		public GUIDialogButtonLayout(PrivotiaApplicationBase app)
			: this(app, string.Empty)
		{
		}

		public GUIDialogButtonLayout(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Layout_Submit_dialog)
		{
			AddChild(ApproveButton = new GUIButton(app, AppLayoutNames.Unity_Button_Approve, app.Resources.SpriteSheetCommon.Unity_Btm_BTN_Deposit.Name));
			AddChild(CancelButton = new GUIButton(app, AppLayoutNames.Unity_Button_Cancel, app.Resources.SpriteSheetCommon.Unity_Button_Cancel.Name));
			// Only the approve button stretches horizontally, so its images can widen when it
			// fills the row alone.
			ApproveButton.HorizontalStretch = true;
			ApproveButton.SetTextResources(app.Resources.SimpleDialogBaseFont, TextAnchor.MiddleCenter, "approve");
			CancelButton.SetTextResources(app.Resources.SimpleDialogBaseFont, TextAnchor.MiddleCenter, "cancel");
		}

		public void SetOneButtonLayout()
		{
			ChangeLayout(AppLayoutNames.Unity_Layout_Submit);
		}

		public void SetTwoButtonLayout()
		{
			ChangeLayout(AppLayoutNames.Unity_Layout_Submit_dialog);
		}
	}
}
