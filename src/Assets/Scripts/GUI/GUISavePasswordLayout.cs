/*
 * Save-password row: a toggle checkbox that starts unchecked and a left-aligned label whose text
 * comes from the "savePassword" resource term. Both parts are public, so the owning form can read
 * or change the checkbox.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUISavePasswordLayout : GUILayoutPanel
	{
		public GUIButton CheckBox { get; private set; }
		public GUILabel Label { get; private set; }
		
		public GUISavePasswordLayout(PrivotiaApplicationBase app):
			base(app, AppLayoutNames.Unity_Save_Password)
		{
			AddChild(CheckBox = new GUIButton(app, AppLayoutNames.Unity_Label_Checkbox, app.Resources.SpriteSheetCommon.Unity_Open_account_check_empty.Name, app.Resources.SpriteSheetCommon.Unity_Open_account_check_Full.Name));
			CheckBox.Toogle(false);
			
			AddChild(Label = new GUILabel(app, AppLayoutNames.Unity_Label_Please_Accept, string.Empty, app.Resources.SavePasswordFont));
			Label.SetResourceText("savePassword");
			Label.Alignment = TextAnchor.MiddleLeft;
		}
	}
}
