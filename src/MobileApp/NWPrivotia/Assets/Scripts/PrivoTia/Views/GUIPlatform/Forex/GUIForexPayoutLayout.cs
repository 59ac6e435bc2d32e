/*
 * Shows the payout percentage for a forex selection, or "N/A" when there is none. Initialize must
 * run before a non-null selection arrives.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIForexPayoutLayout : GUIBackgroundLayoutPanel, IMVCItem
	{
		private GUILabel mPayout;
		private GUILabel mMaxProfitLabel;
		private AppForexGame mGame;
		private string format = GameCommon.TailDigitsToFormatOmit(2);
		public GUIForexPayoutLayout(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Forex_Label_Payout, app.Resources.SpriteSheetCommon.Unity_Forex_Bg.Name) {
			AddChild(mPayout = new GUILabel(app, AppLayoutNames.Unity_Label_Percent, string.Empty, app.Resources.ForexPayoutPercent));
			
			AddChild(mMaxProfitLabel = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.ForexPayoutCaption));

		}

		public void Initialize() {
			mGame = Game.Model.ForexGameModel;
		}

		public void FillFromSelection(AppForexSelection selection) {
			if(selection == null) {
				mPayout.Text = "N/A";
				return;
			}
			decimal payout = mGame.GetProfit(selection.Rule, new object[] { selection });
			// The profit is formatted with two tail digits and then wrapped in the configured
			// percent format.
			mPayout.Text = string.Format(Game.Model.Config.PercentFormat, string.Format(format, payout));
			
		}
	}
}
