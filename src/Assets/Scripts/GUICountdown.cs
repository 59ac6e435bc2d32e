using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// Token: 0x020004E9 RID: 1257
	public class GUICountdown : GUILabel
	{
		// Token: 0x06003296 RID: 12950 RVA: 0x0010F1DC File Offset: 0x0010D3DC
		public GUICountdown(string name, PrivotiaApplicationBase app, GameFontInfo info) : base(app, name, string.Empty, info)
		{
			((PrivotiaApplication)app).MainScreen.BottomContainer.TimeContainer.OnSecondChange += HandleOnSecondChange;
		}

		// Token: 0x14000108 RID: 264
		// (add) Token: 0x06003299 RID: 12953 RVA: 0x0010F21C File Offset: 0x0010D41C
		// (remove) Token: 0x0600329A RID: 12954 RVA: 0x0010F254 File Offset: 0x0010D454
		public event EventHandler CountdownEnded;

		// Token: 0x170008A5 RID: 2213
		// (get) Token: 0x0600329C RID: 12956 RVA: 0x000111FE File Offset: 0x0000F3FE
		// (set) Token: 0x0600329B RID: 12955 RVA: 0x000111E9 File Offset: 0x0000F3E9
		public string Format { get; set; }

		// Token: 0x0600329D RID: 12957 RVA: 0x0010F28C File Offset: 0x0010D48C
		private void HandleOnSecondChange()
		{
			if (mEndTime == null)
			{
				return;
			}
			var timespan = mEndTime.Value - DateTime.UtcNow;
			// Remaining whole seconds, clamped at zero. For example, 2.7 s gives 2 and -0.4 s
			// gives 0.
			var num = (int)Math.Floor(timespan.TotalSeconds);
			num = Math.Max(0, num);
			// The text is reformatted only when the whole-second count changes. Once it reaches 0
			// it stays 0, so CountdownEnded fires once.
			if (num == LastSeconds)
			{
				return;
			}
			if (num == 0)
			{
				if (CountdownEnded != null)
				{
					CountdownEnded(this, EventArgs.Empty);
				}
			}
			InnerSetValue(timespan);
			LastSeconds = num;
		}

		// Token: 0x0600329E RID: 12958 RVA: 0x00011206 File Offset: 0x0000F406
		public void SetValue(TimeSpan span)
		{
			StopCountDown();
			InnerSetValue(span);
		}

		// Token: 0x0600329F RID: 12959 RVA: 0x0010F324 File Offset: 0x0010D524
		private void InnerSetValue(TimeSpan remaining)
		{
			var text = Format;
			if (text == null)
			{
				text = Game.Config.CountDownFormat;
			}
			// The span is formatted as a DateTime built from its ticks, so Format is a date/time
			// pattern. For example, 90 s with "HH:mm:ss" gives 00:01:30.
			if (remaining.Ticks <= 0L)
			{
				base.Text = new DateTime(0L).ToString(text);
				return;
			}
			var dateTime = new DateTime(remaining.Ticks);
			base.Text = dateTime.ToString(text);
		}

		protected override void Update()
		{
			base.Update();
		}

		// Token: 0x060032A1 RID: 12961 RVA: 0x00011222 File Offset: 0x0000F422
		public void StopCountDown()
		{
			mEndTime = null;
			// The int.MinValue sentinel makes the first tick after a start always update the text.
			LastSeconds = int.MinValue;
		}

		// Token: 0x170008A6 RID: 2214
		// (get) Token: 0x060032A2 RID: 12962 RVA: 0x00011235 File Offset: 0x0000F435
		// (set) Token: 0x060032A3 RID: 12963 RVA: 0x00011242 File Offset: 0x0000F442
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Assigning Text by hand stops the countdown. InnerSetValue writes base.Text, so
				// ticking does not stop itself.
				base.Text = value;
				StopCountDown();
			}
		}

		// Token: 0x060032A4 RID: 12964 RVA: 0x00011251 File Offset: 0x0000F451
		public void StartCountDown(TimeSpan span)
		{
			LastSeconds = int.MinValue;
			mEndTime = DateTime.UtcNow + span;
		}

		// Token: 0x04002110 RID: 8464
		private DateTime? mEndTime;

		// Token: 0x04002111 RID: 8465
		private TimeSpan mSpan;

		// Token: 0x04002112 RID: 8466
		private int LastSeconds;

		// Token: 0x04002114 RID: 8468
		private float mLastTimeCount;

		// Token: 0x04002115 RID: 8469
		private float mTimeToCount = 1f;
	}
}
