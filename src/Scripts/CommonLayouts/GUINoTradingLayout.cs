/*
 * Shows a closed-market screen made of a background image, a caption set from a resource term, and
 * a clock panel. The clock runs on every Update but rewrites its labels only when the model's
 * current second differs from the last one drawn. It shows HH:mm:ss with the time zone name, and a
 * date shifted by the model's time zone offset.
 */
using System;

namespace AssemblyCSharp
{
    public class GUINoTradingClockLayout : GUILayoutPanel
    {
        private GUISpannableLabel mTime;
        private GUILabel mDate;
        /// <summary>
        /// Null until the first Update, so the first frame always draws; afterwards it holds the
        /// last time whose second was rendered.
        /// </summary>
        private DateTime? mCurrent;
        public GUINoTradingClockLayout(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_NoTrading_Clock)
        {
            AddChild(mTime = new GUISpannableLabel(app, AppLayoutNames.Time_Label));
            mTime.AddStringSpan(string.Empty, app.Resources.NoTradingTimeFont);
            mTime.AddStringSpan(string.Empty, app.Resources.NoTradingGMTFont);
            mTime.Align = UnityEngine.TextAnchor.LowerCenter;

            AddChild(mDate = new GUILabel(app, AppLayoutNames.Date_Label, string.Empty, app.Resources.NoTradingDateFont));
            mTime.Align = UnityEngine.TextAnchor.MiddleCenter;

            mCurrent = null;
        }

        protected override void Update()
        {
 	        base.Update();
            DateTime time = Game.Model.Time.Now;
            // Only the second component is compared, so the labels change at most once per model
            // second instead of on every frame.
            if (!mCurrent.HasValue || time.Second != mCurrent.Value.Second)
            {
                mCurrent = time;
                mTime.SetItemValue(0, time.ToString("HH:mm:ss"));
                mTime.SetItemValue(1, Game.Model.Time.TimeZone.ToString());
				// The date uses the offset time while the clock text uses the unshifted time. For
				// example, 23:30 with a +1 hour offset shows 23:30:xx but the next day's date; the
				// date format starts with a space.
				DateTime offset = time + Game.Model.Time.TimeZoneOffset;
                mDate.Text = offset.ToString(" MMM dd yyyy");
            }
        }
    }

    public class GUINoTradingLayout : GUILayoutPanel
    {
       private GUIImage mBackground;
       private GUINoTradingClockLayout mClockLayout;
       private GUILabel mNoTrading;
        public GUINoTradingLayout(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_NoTrading)
        {
            AddChild(mBackground = new GUIImage(app, "Fill", app.Resources.NoTradingBackground.Name));
            AddChild(mClockLayout = new GUINoTradingClockLayout(app, AppLayoutNames.Unity_NoTrading_Clock));
            AddChild(mNoTrading = new GUILabel(app, AppLayoutNames.Unity_NoTrading_Caption, string.Empty, app.Resources.NoTradingCaptionFont));
            mNoTrading.Alignment = UnityEngine.TextAnchor.MiddleLeft;
        }

        public void SetCaption(string caption)
        {
            mNoTrading.SetResourceText(caption);
        }
    }
}
