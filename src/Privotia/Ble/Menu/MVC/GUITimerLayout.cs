/*
 * Shows a "tradeTimeRemaining" caption, a countdown and a progress bar. StartCountdown starts the
 * countdown and sets a reference start time. Update then fills the bar every frame with the
 * elapsed time divided by the total mOf, clamped to 0..1.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUITimerLayout : GUILayoutPanel
	{
		GUILabel mCaption;
		GUICountdown mCountDown;
		GUIProgressBar mProgressBar;
		DateTime mStart;
		bool isCounting = false;
		TimeSpan mOf;

		public GUITimerLayout(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Binary_Label_Time_Remaining)
		{
			AddChild(mCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Time_Counter_Caption, string.Empty, app.Resources.TimeRemainingCaption));
            
            AddChild(mProgressBar = new GUIProgressBar(app, AppLayoutNames.Unity_Label_Time_Counter_progress, app.Resources.SpriteSheetCommon.Unity_Timer_Grey.Name, app.Resources.SpriteSheetCommon.Unity_Timer_Red.Name));
            AddChild(mCountDown = new GUICountdown(AppLayoutNames.Unity_Label_Time_Counter_Timer, app, app.Resources.TimeRemainingCountDown));

			mCaption.SetResourceText("tradeTimeRemaining");
		}

		public void StartCountdown(TimeSpan span, TimeSpan of)
		{
			mOf = of;
			// With of = 60 s and span = 45 s, mStart is 15 s in the past, so the bar starts at
			// 0.25 and reaches 1 after another 45 s.
			mStart = DateTime.UtcNow - of + span;
			mCountDown.StartCountDown(span);
			isCounting = true;
		}

		protected override void Update()
		{
			base.Update();
			TimeSpan diff = DateTime.UtcNow - mStart;
			// The ratio is clamped so that times before mStart or past the total stay within 0..1.
			float amount = Mathf.Clamp((float)(diff.TotalMilliseconds / mOf.TotalMilliseconds), 0, 1);

			mProgressBar.Amount = amount;
		}
		
		public void StopCountdown()
		{
			mCountDown.StopCountDown();
			isCounting = false;
		}
	}
}
