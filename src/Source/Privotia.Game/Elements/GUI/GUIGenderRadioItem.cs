/*
 * One gender choice: a label plus a radio button that switches between the empty and full radio
 * sprites. The button is created unchecked and carries the given id. SetCheck forwards to that
 * button.
 */
namespace AssemblyCSharp
{
	public class GUIGenderRadioItem : GUILayoutPanel 
	{
		public GUIGenderRadioItem (PrivotiaApplicationBase app,  string name, string labelText,int id)
			: base(app, name, AppLayoutNames.Unity_Radio_BTN) {
			
			AddChild(Label = new GUILabel(app, AppLayoutNames.Unity_Label_Gender,labelText, app.Resources.CreateAccountDialogTextFieldFont));
			AddChild(Radio = new GUIRadioButton(app, AppLayoutNames.Unity_Open_account_Radio_Full ,app.Resources.SpriteSheetCommon.Unity_Open_account_Radio_Empty.Name, 
                app.Resources.SpriteSheetCommon.Unity_Open_account_Radio_Full.Name, false, id));
		}

		public GUIRadioButton Radio{get;private set;}
		public GUILabel Label {get;private set;}

		public void SetCheck(bool check)
		{
			Radio.SetCheck(check);
		}
	}
}
