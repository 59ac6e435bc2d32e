/*
 * A submit button and a small loading animation share one layout slot, and ToogleLoading swaps
 * which of them is visible.
 */
namespace AssemblyCSharp
{
	public class GUISubmitLayout : GUILayoutPanel
    {
		public GUISubmitLayout(PrivotiaApplicationBase app, string name, string buttonTerm) : base(app, name, AppLayoutNames.Unity_Layout_Submit)
        {
			// Both children use the Unity_Button_Submit layout name, so the spinner takes the
			// button's place.
			AddChild(Loading = new GUILoadingAnimation(app, AppLayoutNames.Unity_Button_Submit, app.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name));
			AddChild(Submit = new GUIButton(app, AppLayoutNames.Unity_Button_Submit, app.Resources.SpriteSheetCommon.Unity_Btm_BTN_Deposit.Name));
            Submit.HorizontalStretch = true;
			Submit.SetTextResources(Game.Resources.SubmitLayoutFont, UnityEngine.TextAnchor.MiddleCenter, buttonTerm);
            Submit.TabIndex = 0;
        }

		public GUIButton Submit 
        {
            get;
            private set;
        }

		public GUILoadingAnimation Loading
		{
			get;
			private set;
		}

		/// <summary>
		/// true shows only the spinner and false shows only the button, so this method never leaves
		/// both visible.
		/// </summary>
		public void ToogleLoading(bool loading)
		{
			Loading.Visible = loading;
			Submit.Visible = !loading;
		}
    }
}
