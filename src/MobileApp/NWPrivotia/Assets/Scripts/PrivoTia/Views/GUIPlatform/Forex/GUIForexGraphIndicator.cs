/*
 * Label pair drawn on the graph, made up of a caption plus a rate that shows "N/A" until SetValue
 * gives it a value.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIForexGraphIndicator : GUIBackgroundLayoutPanel
	{
		private GUILabel mCaption;
		private GUILabel mRate;

		public GUIForexGraphIndicator(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Forex_Graph_Indicator, app.Resources.SpriteSheetCommon.Unity_Forex_Graph_Indicator_Top.Name,true,true) {
			AddChild(mCaption = new GUILabel(app, AppLayoutNames.Unity_Caption, string.Empty, app.Resources.ForexIndicatorCaption));
		
			AddChild(mRate = new GUILabel(app, AppLayoutNames.Unity_Rate, string.Empty, app.Resources.ForexIndicatorRate));
			
		}

		/// <summary>
		/// Sets the stop-loss caption and resets the rate to "N/A"; MakeTakeProfit does the same
		/// for take profit.
		/// </summary>
		public void MakeStopLoss() {
			mCaption.SetResourceText("(t)Stoploss");
			mRate.Text = "N/A";
		}

		public void MakeTakeProfit() {
			mCaption.SetResourceText("(t)Takeprofit");
			mRate.Text = "N/A";
		}

		public void SetValue(string val) {
			mRate.Text = val;
		}		
	}
}
