/*
 * Menu state of the strategy widget. It shows a background, a wrapped "strategyAdvisor" caption
 * and three text buttons (RSI, moving average and Bollinger bands), whose click handlers the
 * container attaches. MouseIn is refreshed by hit-testing every Update, and the container keeps
 * the menu open while it is true.
 */
using UnityEngine;

namespace AssemblyCSharp {
	public class GUICalculatorOpenLayout : GUILayoutPanel {
		public GUIButton RSI { get; private set; }
		public GUIButton MovingAverage { get; private set; }
		public GUIButton BollingerBands { get; private set; }
		public bool MouseIn { get; private set; }

		private GUILabel mStratehyCaption;
		private GUIImage mStrategyBgImage;
		private GUIImage mButtonsBg;
		
		private bool mIsCollapsed;

		public GUICalculatorOpenLayout (PrivotiaApplicationBase app, string layout) : base (app, AppLayoutNames.Open) {
			AddChild(mStrategyBgImage = new GUIImage(app, AppLayoutNames.Unity_Strategy_BGimage, app.Resources.SpriteSheetCommon.Unity_Strategy_BGimage.Name));
			AddChild(mStratehyCaption = new GUILabel(app,AppLayoutNames.Unity_Strategy_Adviser_Text,"strategyAdvisor",app.Resources.CalculatorStratehyCaptionFont));
			mStratehyCaption.SetResourceText("strategyAdvisor");
			mStratehyCaption.WordWrap = true;
			
			AddChild(mButtonsBg = new GUIImage(app, AppLayoutNames.Unity_strategy_menu, app.Resources.SpriteSheetCommon.Unity_strategy_menu1.Name));
			
			// The buttons get no sprite, only the caption font, centred alignment and a localised
			// text key. They are drawn over the menu image added just before.
			AddChild(RSI = new GUIButton(app, AppLayoutNames.Unity_Strategy_btn_Caption3, null));
			RSI.SetTextResources(app.Resources.CalculatorCaptionFont, TextAnchor.MiddleCenter, "strategyRSI");
			
			AddChild(MovingAverage = new GUIButton(app,AppLayoutNames.Unity_Strategy_btn_Caption2, null));
			MovingAverage.SetTextResources(app.Resources.CalculatorCaptionFont, TextAnchor.MiddleCenter, "strategyMovingAverage");
			
			AddChild(BollingerBands = new GUIButton(app,AppLayoutNames.Unity_Strategy_btn_Caption, null));
			BollingerBands.SetTextResources(app.Resources.CalculatorCaptionFont, TextAnchor.MiddleCenter, "strategyBollingerBands");
		}
		
		protected override void Update() {
			base.Update ();
			MouseIn = Pick(MousePosition);
		}
	}
}
