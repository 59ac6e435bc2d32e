/*
 * Describes the long-term game's position tables: the caption terms of the open and expired
 * columns, their caption layouts, and which ListItemCreator builders make the rows. The size
 * argument is not used by any member.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace AssemblyCSharp {
    public class LongTermGameViewInfo : IGameViewInfo {
        private string[] mCaptions;
        private string[] mExpiredCaptions;
        public LongTermGameViewInfo(PrivotiaApplicationBase app) {
            // Thirteen terms, one per open-position column; the last two columns have empty
            // captions.
            mCaptions = new string[] { "positionId", "asset", "strikeRate", "rate", "openPositionsCallPut", "time", "expiryDate", 
          "investment", "payout", "sell", "doubleup", string.Empty, string.Empty};
            // Eleven expired-position column terms, in display order.
            mExpiredCaptions = new string[] { "positionId", "asset", "expiredPositionCallPut", "strikeRate", "rate", "time", "expiryTime", "investment", "payout", 
          "expiredPositionTradeResult", "MainScreenExpiryChart" };
        }
        public List<GUIComponent> CreateOpenPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppPlatformPositionBase> positions, GUIScrollList parentList, Dictionary<string, float> positionTimeDic) {
            return ListItemCreator.FromLongTermPosition(app, positions, parentList, positionTimeDic);
        }

        /// <summary>
        /// Cast converts lazily, so a position that is not an AppExpiredBinaryPosition throws
        /// InvalidCastException when the builder enumerates it.
        /// </summary>
        public List<GUIComponent> CreateExpiredPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppExpiredPositionBase> positions, GUIScrollList parentList) {
            return ListItemCreator.FromExpiredBinaryPositions(app, positions.Cast<AppExpiredBinaryPosition>(), parentList);
        }

        public string CaptionLayout(int size) {
            return AppLayoutNames.Unity_Layout_Captions_Binary;
        }

        public string ExpiredCaptionLayout(int size) {
            return AppLayoutNames.Unity_Layout_Captions_Expired_Position;
        }

        public string[] ExpiredCaptions {
            get { return this.mExpiredCaptions; }
        }

        public string[] Captions {
            get { return this.mCaptions; }
        }
    }
}
