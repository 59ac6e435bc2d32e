/*
 * Places a deposit button and a loading animation in the same layout slot, and SetLoading shows
 * exactly one of them. Until SetLoading is first called, both keep their default visibility.
 */
using UnityEngine;

namespace AssemblyCSharp 
{
	public class GUIPaymentButton : GUILayoutPanel
	{
		public GUIPaymentButton(PrivotiaApplicationBase app, string name)
			:base(app, name, AppLayoutNames.Unity_Payment_Button)
		{
			AddChild(Payment = new GUIButton(app, AppLayoutNames.Unity_Button_Deposit, app.Resources.SpriteSheetCommon.Unity_Btm_BTN_Deposit.Name));
			AddChild(Loading = new GUILoadingAnimation(app, AppLayoutNames.Unity_Button_Deposit, app.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name));
		}
		
		public GUIButton Payment { get; private set; }
		public GUILoadingAnimation Loading { get; private set; }

		public void SetLoading(bool val)
		{
			Payment.Visible = !val;
			Loading.Visible = val;
		}
	}
}
