/*
 * Side panel that holds a payout box and the buy and sell buttons, and passes each forex selection
 * to all three of them.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIForexSideContainer : GUILayoutPanel
	{
		private GUIForexPayoutLayout mPayout;

		public GUIForexSideContainer(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Forex_Container_Take_Position) {
			AddChild(mPayout = new GUIForexPayoutLayout(app, AppLayoutNames.Unity_Forex_Label_Payout));
			// Both buttons use the same class; MakeCallButton and MakePutButton then set their
			// look and their buy or sell direction.
			AddChild(Call = new GUIForexPositionButton(app, AppLayoutNames.Unity_Forex_Label_Call));
			AddChild(Put = new GUIForexPositionButton(app, AppLayoutNames.Unity_Forex_Label_Put));
			Call.MakeCallButton();
			Put.MakePutButton();
		}
		public GUIForexPositionButton Call { get; private set; }
		public GUIForexPositionButton Put { get; private set; }

		public void SetSelection(AppForexSelection selection) {
			Call.SetSelection(selection);
			mPayout.FillFromSelection(selection);
			Put.SetSelection(selection);
		}
	}
}
