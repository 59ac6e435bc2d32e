/*
 * Row of two horizontally stretched buttons, Select and Cancel, with texts from the "Select" and
 * "Cancel" resource terms. The buttons are public so the owner can subscribe to their OnClick
 * events, which GUIRegulationRegistrationPopup does each time it opens its file picker.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUISelectFileButtonLayout : GUILayoutPanel
	{
		public GUIButton Select { get; private set; }

		public GUIButton Cancel { get; private set; }

		public GUISelectFileButtonLayout (PrivotiaApplicationBase app):
		base (app, AppLayoutNames.Unity_Layout_Submit_dialog)
		{
			AddChild (Select = new GUIButton (app, AppLayoutNames.Unity_Button_Select, app.Resources.SpriteSheetCommon.Unity_Btm_BTN_Deposit.Name));
			Select.HorizontalStretch = true;
			Select.SetTextResources (app.Resources.CreateAccountDialogTextFieldFont,
			                         TextAnchor.MiddleCenter, "Select");


			AddChild (Cancel = new GUIButton (app, AppLayoutNames.Unity_Button_Cancel, app.Resources.SpriteSheetCommon.Unity_Button_Cancel.Name));
			Cancel.HorizontalStretch = true;
			Cancel.SetTextResources (app.Resources.CreateAccountDialogTextFieldFont,
			                         TextAnchor.MiddleCenter, "Cancel");
		}
	}
}
