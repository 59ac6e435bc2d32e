/*
 * Result panel of the strategy widget. It shows the strategy name and icon, a call or put button
 * with its caption, and a progress bar that fills over 10 seconds after InitProgressBar.
 * SetCallButton and SetPutButton fill it in and set ButtonState, which the container reads when
 * the button is clicked. SetNoData hides the button, caption and bar and shows a not-enough-data
 * message with an X icon. MouseIn is refreshed by hit-testing every Update.
 */
using UnityEngine;

namespace AssemblyCSharp {
	public class GUICalculatorEndLayout : GUILayoutPanel {
		public bool MouseIn { get; private set; }
		public GUIButton CallPutButton { get; private set; }
		
		private GUIImage mBg;
		private GUIImage mIcon;
		private GUILabel mOptionName;
		private GUILabel mCallPutLabel;
		private GUILabel mStrategyAdvisor;
		
		private float mProgressBarTimeBegan;
		
		private GUIStrategyProgressBar mProgressBar;
		
		/// <summary>
		/// "call" or "put" after a set method has run, and null before that. SetNoData leaves the
		/// previous value in place.
		/// </summary>
		public string ButtonState { get; private set; }
		
		public GUICalculatorEndLayout (PrivotiaApplicationBase app, string layout) :  base(app, AppLayoutNames.ending) {
			
			AddChild(mBg = new GUIImage(app,AppLayoutNames.Unity_Strategy_Progress_bg,app.Resources.SpriteSheetCommon.Unity_Strategy_Progress_bg.Name));
			
			AddChild(mIcon = new GUIImage(app, AppLayoutNames.Unity_Strategy_Icon, null));
			
			AddChild(mOptionName = new GUILabel(app,AppLayoutNames.Unity_Strategy_Caption, string.Empty,app.Resources.CalculatorCaptionFont));
			mOptionName.WordWrap = true;
			
			// Created without a sprite; SetCallButton or SetPutButton assigns the call or put
			// sprite and shows it.
			AddChild(CallPutButton = new GUIButton(app, AppLayoutNames.Unity_Layout, null)); 
			
			AddChild(mCallPutLabel = new GUILabel(app, AppLayoutNames.Unity_CallPut_Caption, string.Empty, app.Resources.CalculatorCallPutFont));
			
			AddChild(mStrategyAdvisor = new GUILabel(app,AppLayoutNames.Unity_Strategy_Adviser_Text,"strategyAdvisor",app.Resources.CalculatorStratehyCaptionFont));
			mStrategyAdvisor.SetResourceText("strategyAdvisor");
			mStrategyAdvisor.WordWrap = true;
			
			AddChild(mProgressBar = new GUIStrategyProgressBar(app, AppLayoutNames.Unity_Strategy_ProgressBar, app.Resources.SpriteSheetCommon.Unity_Strategy_ProgressBar.Name));

			
		}

		public void SetCallButton(string optionName, string optionIconDrawableName) {
			mOptionName.SetResourceText(optionName);
			mIcon.DrawableName = optionIconDrawableName;
			ButtonState = "call";
			mCallPutLabel.SetResourceText("call");
			CallPutButton.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Strategy_Call_btn.Name;
			CallPutButton.Visible = true;
			mCallPutLabel.Visible = true;
			mProgressBar.Visible = true;
		}
		
		public void SetPutButton(string optionName, string optionIconDrawableName) {
			mOptionName.SetResourceText(optionName);
			mIcon.DrawableName = optionIconDrawableName;
			ButtonState = "put";
			mCallPutLabel.SetResourceText("put");
			CallPutButton.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Strategy_Put_btn.Name;
			CallPutButton.Visible = true;
			mCallPutLabel.Visible = true;
			mProgressBar.Visible = true;
		}

		public void SetNoData() {
			CallPutButton.Visible = false;
			mCallPutLabel.Visible = false;
			mProgressBar.Visible = false;
			mOptionName.SetResourceText("strategyNotEnoughData");
			mIcon.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Strategy_X.Name;
		}
		
		public void InitProgressBar() {
			mProgressBarTimeBegan = Time.realtimeSinceStartup;
		}
		
		protected override void Update() {
			base.Update ();
			MouseIn = Pick(MousePosition);
			// Fill fraction is the elapsed time divided by 10, capped at 1. Example: 4 seconds
			// after InitProgressBar gives 0.4, and from 10 seconds on it stays full. Until
			// InitProgressBar first runs, the start time is 0, so the fraction is measured from
			// startup.
			mProgressBar.Amount = Mathf.Min(1,(Time.realtimeSinceStartup - mProgressBarTimeBegan)/10);
		}
	}
}
