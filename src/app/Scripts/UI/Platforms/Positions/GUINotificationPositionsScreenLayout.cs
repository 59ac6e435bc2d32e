using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
    // Lies over the tabs of the positions screen: the notification mark on the open positions tab, with the number of
    // open positions of the products the tab lists, forex aside (hidden while there are none).
    public class GUINotificationPositionsScreenLayout : GUILayoutPanel
    {
        private static readonly string[] sGames = { "binary", "longTerm", "pairs", "sixtySeconds" };

        private GUIImage mIcon;

        private GUILabel mCount;

        /// <summary>
        /// Minus one matches no count, so the first Update always writes the text and visibility,
        /// even when the count is zero.
        /// </summary>
        private int mShownCount = -1;

        public GUINotificationPositionsScreenLayout(PrivotiaApplicationBase app, string name)
            : base(app, name, AppLayoutNames.Unity_Multiselect_Tabs_Left)
        {
            AddChild(mIcon = new GUIImage(app, AppLayoutNames.Unity_Notification_icon, app.Resources.SpriteSheetCommon.Unity_Notification_icon.Name));
            AddChild(mCount = new GUILabel(app, AppLayoutNames.Unity_Notification_icon, string.Empty, app.Resources.NotificationFont));
            mCount.Alignment = TextAnchor.MiddleCenter;
            mIcon.Visible = false;
            mCount.Visible = false;
        }

        protected override void Update()
        {
            base.Update();

            // Only the products in sGames count toward the mark.
            int count = sGames.Sum(game => Game.Model.GetPositionsByGameId(game).Count());
            // The text and visibility are set only when the total changes, not on every frame.
            if (count != mShownCount)
            {
                mShownCount = count;
                mCount.Text = count.ToString();
                mIcon.Visible = count > 0;
                mCount.Visible = count > 0;
            }
        }
    }
}
