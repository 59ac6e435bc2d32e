/*
 * Shows a clock and a date label from the game model's time, rewriting them only when the seconds
 * value differs from the last shown time, and then raising OnSecondChange. mCurrent starts null so
 * the first frame fills both labels.
 */
using System;
using UnityEngine;
using AssemblyCSharp;

namespace AssemblyCSharp
{
    public class GUITimeContainer : GUILayoutPanel
    {
        private DateTime? mCurrent;

        public GUITimeContainer(PrivotiaApplicationBase app) : base(app, AppLayoutNames.Unity_Container_Time)
        {
            AddChild(Time = new GUILabel(app, AppLayoutNames.Unity_Btm_Clock, string.Empty, app.Resources.TimeContainerTimeFont));
            AddChild(Date = new GUILabel(app, AppLayoutNames.Unity_Btm_Date, string.Empty, app.Resources.TimeContainerDateFont));
            Time.Alignment = TextAnchor.MiddleRight;
            Date.Alignment = TextAnchor.MiddleLeft;
            mCurrent = null;
        }

        public GUILabel Time { get; private set; }

        public GUILabel Date { get; private set; }

        protected override void Update()
        {
            base.Update();
            DateTime now = Game.Model.Time.Now;
            if (!mCurrent.HasValue ||now.Second != mCurrent.Value.Second)
            {
                mCurrent = now;
                Time.Text = now.ToString("HH:mm:ss");
                if (OnSecondChange != null)
                {
                    OnSecondChange();
                }

                // The format's leading space separates the time zone text from the month.
                Date.Text = Game.Model.Time.TimeZone + now.ToString(" MMM dd yyyy");
            }
        }

        public event Action OnSecondChange;

    }
}
