/*
 * Describes the sixty-second game's position tables: caption terms for open and expired columns,
 * their caption layouts, and the ListItemCreator builders for rows; size is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace AssemblyCSharp {
    public class SixtySecGameViewInfo : IGameViewInfo {
        private string[] mCaptions;
        private string[] mExpiredCaptions;
        public SixtySecGameViewInfo(PrivotiaApplicationBase app) {
            // Eight open-position columns, with no expiry date, sell or double-up columns, unlike
            // the long-term view.
            mCaptions = new string[] { "positionId", "asset", "openPositionsCallPut", "time", "strikeRate", "rate", "investment", "payout" };

            // Eleven expired columns, the same terms in the same order as the long-term view.
            mExpiredCaptions = new string[] { "positionId", "asset", "expiredPositionCallPut", "strikeRate", "rate", "time", "expiryTime", 
        "investment", "payout", "expiredPositionTradeResult", "MainScreenExpiryChart" };
        }

        public List<GUIComponent> CreateOpenPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppPlatformPositionBase> positions, GUIScrollList parentList, Dictionary<string, float> positionTimeDic) {
            return ListItemCreator.From60SecPosition(app, positions, parentList, positionTimeDic);
        }

        /// <summary>
        /// Expired positions are cast to AppExpiredBinaryPosition as the builder enumerates them;
        /// any other type throws InvalidCastException.
        /// </summary>
        public List<GUIComponent> CreateExpiredPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppExpiredPositionBase> positions, GUIScrollList parentList) {
            return ListItemCreator.FromExpiredBinaryPositions(app, positions.Cast<AppExpiredBinaryPosition>(), parentList);
        }


        public string CaptionLayout(int size) {
            return AppLayoutNames.Unity_Layout_Captions_60sec;
        }

        public string ExpiredCaptionLayout(int size) {
            return AppLayoutNames.Unity_Layout_Captions_Expired_Position;
        }

        public string[] ExpiredCaptions {
            get { return mExpiredCaptions; }
        }

        public string[] Captions {
            get { return mCaptions; }
        }
    }
}
