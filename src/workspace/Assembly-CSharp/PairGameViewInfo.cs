/*
 * Describes the pairs game's position tables: caption terms for open and expired columns, their
 * layouts, and the builders used for rows; size is ignored. Open positions are built by the pairs
 * builder. Expired ones use the binary expired builder, with a selected-asset column in third
 * place.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace AssemblyCSharp {
    public class PairsGameViewInfo : IGameViewInfo {
        private string[] mCaptions;
        private string[] mExpiredCaptions;

        public PairsGameViewInfo(PrivotiaApplicationBase app) {
            // Thirteen open-position column terms, including the pairs-specific selected asset,
            // rollover and chart columns.
            mCaptions = new string[] { 
          "positionId", "pairs", "OpenPositionsPairsSelectedAsset", "rate", "strikeRate", "time", "expiryDate", "investment", 
          "payout", "sell", "doubleup", "rollover", "openPositionChart" };
            // Eleven expired columns; the third shows the selected pair asset instead of call or
            // put.
            mExpiredCaptions = new string[] { "positionId", "asset", "OpenPositionsPairsSelectedAsset", "strikeRate", "rate", "time", "expiryTime", 
        "investment", "payout", "expiredPositionTradeResult", "MainScreenExpiryChart"};
        }

        public List<GUIComponent> CreateOpenPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppPlatformPositionBase> positions, GUIScrollList parentList, Dictionary<string, float> positionTimeDic) {
            return ListItemCreator.FromPairsPosition(app, positions, parentList, positionTimeDic);
        }

        /// <summary>
        /// Each expired position must be an AppExpiredBinaryPosition; Cast throws
        /// InvalidCastException when the builder reaches one that is not.
        /// </summary>
        public List<GUIComponent> CreateExpiredPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppExpiredPositionBase> positions, GUIScrollList parentList) {
            return ListItemCreator.FromExpiredBinaryPositions(app, positions.Cast<AppExpiredBinaryPosition>(), parentList);
        }


        public string CaptionLayout(int size) {
            return AppLayoutNames.Unity_Layout_Captions_Pairs;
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
