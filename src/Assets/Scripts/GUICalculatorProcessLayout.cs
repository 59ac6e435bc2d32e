/*
 * Countdown shown while a strategy result is awaited. Init sets the strategy name and icon and
 * resets the timer to 10. Update spins the loader image and, about once per second, decrements and
 * displays the timer, raising OnEnd once it drops below zero. MouseIn is forced to true every
 * Update, so the container never closes this state when the mouse leaves.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp {
	public class GUICalculatorProcessLayout : GUILayoutPanel {
		public event Action OnEnd;
		
		private GUIImage mLoadingBg;
		private GUIImage mLoading;
		private GUILabel mTimerLabel;
		
		private GUIImage mBg;
		private GUIImage mIcon;
		private GUILabel mOptionName;
		private GUILabel mStrategyAdvisor;
		
		private float mTimer;
		private float mLastTimeAnimated;
		private float mTimeToAnimate = 0.05f;
		private float mLastTimeCount;
		private float mTimeToCount = 1f;

		public bool MouseIn { get; private set; }
		
		public GUICalculatorProcessLayout (PrivotiaApplicationBase app, string layout) : base (app, AppLayoutNames.in_process) {
			AddChild(mBg = new GUIImage(app, AppLayoutNames.Unity_Strategy_Progress_bg, app.Resources.SpriteSheetCommon.Unity_Strategy_Progress_bg.Name));
			
			AddChild(mIcon = new GUIImage(app, AppLayoutNames.Unity_Strategy_Icon, null));
			
			AddChild(mOptionName = new GUILabel(app, AppLayoutNames.Unity_Strategy_Caption, string.Empty,app.Resources.CalculatorCaptionFont));
			mOptionName.WordWrap = true;
			
			AddChild(mStrategyAdvisor = new GUILabel(app, AppLayoutNames.Unity_Strategy_Adviser_Text, "strategyAdvisor", app.Resources.CalculatorStratehyCaptionFont));
			mStrategyAdvisor.SetResourceText("strategyAdvisor");
			mStrategyAdvisor.WordWrap = true;
			
			AddChild(mLoadingBg = new GUIImage(app, AppLayoutNames.Unity_Layout, app.Resources.SpriteSheetCommon.Unity_Strategy_Progress_bg_right.Name));
			AddChild(mLoading = new GUIImage(app, AppLayoutNames.Unity_Loader_Img, app.Resources.SpriteSheetCommon.Unity_strategy_Loader_Img.Name));
			
			// Starts at "10" to match the value Init sets.
			AddChild(mTimerLabel = new GUILabel(app, AppLayoutNames.Unity_Loader_Caption, "10", app.Resources.CalculatorCounterFont));
			mTimerLabel.Alignment = TextAnchor.MiddleCenter;
		}

		public void Init(string optionName, string optionIconDrawableName) {
			mOptionName.SetResourceText(optionName);
			mIcon.DrawableName = optionIconDrawableName;
			// The last tick time is not reset here, so the first decrement after Init can come in
			// less than a second. The label then counts 9 down to -1, and OnEnd fires at -1.
			mTimer = 10;
		}
		
		protected override void Update() {
			base.Update ();
			
			// Steps at most every 0.05 seconds, adding 1200·deltaTime degrees. At 60 fps that is
			// about 20 degrees per step, and one subtraction wraps the angle back below 360.
			if (Time.realtimeSinceStartup - mLastTimeAnimated > mTimeToAnimate) {
				mLastTimeAnimated = Time.realtimeSinceStartup;
				
				mLoading.Rotation += 1200f * Time.deltaTime;
				if (mLoading.Rotation >= 360) {
					mLoading.Rotation -= 360f;
				}
			}
			
			if (Time.realtimeSinceStartup - mLastTimeCount > mTimeToCount) {
				mLastTimeCount = Time.realtimeSinceStartup;
				mTimer--;
				mTimerLabel.Text = mTimer.ToString();
				// OnEnd is raised on every tick while the timer stays below zero, not only the
				// first.
				if (mTimer < 0) {
					if (OnEnd != null) {
						OnEnd();
					}
				}
			}
			
			MouseIn = true;
		}
	}
}
