/*
 * Shows a label with an optional radio button, which is created only when id is above -1.
 * Otherwise Radio stays null and SetCheck does nothing; an id of -1, for example, gives a
 * label-only row.
 */
namespace AssemblyCSharp
{
	public class GUIRegulationRadioItem : GUILayoutPanel
	{
		public GUIRegulationRadioItem(PrivotiaApplicationBase app, string name, string labelText, int id)
			:base(app, name, AppLayoutNames.Unity_Checkbox_Regulation)
		{
			AddChild (Label = new GUILabel(app, AppLayoutNames.Unity_Label_Please_Accept, labelText, app.Resources.CreateAccountDialogTextFieldFont));

			if (id > -1)
			{
				AddChild(Radio = new GUIRadioButton(app, AppLayoutNames.Unity_Label_Checkbox, app.Resources.SpriteSheetCommon.Unity_Open_account_Radio_Empty.Name, app.Resources.SpriteSheetCommon.Unity_Open_account_Radio_Full.Name, false, id));
			}
		}
		
		public GUIRadioButton Radio { get; private set; }
		public GUILabel Label { get; private set; }
		
		public void SetCheck(bool check)
		{
			if (Radio != null)
				Radio.SetCheck(check);
		}
	}
}
