/*
 * Banking history page that loads transactions from the banking model in pages of mTakeCount rows.
 * requery restarts at offset zero, and scrolling to the last item asks for the next page while one
 * is known to exist and none is in flight. Each request is kept in mCurrentRequest so
 * PositionResult can drop replies that are no longer current. The shared mLoading row sits at the
 * end of the list while a page loads or more pages remain, and it is removed before new rows are
 * appended.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace AssemblyCSharp {
    public class GUIBankingHistoryScreen : GUICaptionPanel, IMVCItem, IPageTabItem {
        private GUIBankingHistorySelection mHistory;

        private GUICaptionContainer mCaptions;

        private GUIScrollList mItems;

        private string[] mCaptionTerms;

        /// <summary>
        /// Page size. A reply with at least this many rows is taken to mean more may follow.
        /// </summary>
        private int mTakeCount = 25;

        /// <summary>
        /// Offset of the next page: the number of rows received since the last requery.
        /// </summary>
        private int mCount;

        private GUILoadingAnimation mLoading;

        private AppTransactionHistoryData mCurrentRequest;

        /// <summary>
        /// Set by PositionResult when the last page was full.
        /// </summary>
        private bool mHasNext;

        public GUIBankingHistoryScreen(PrivotiaApplicationBase app, string name)
            : base(app, name, AppLayoutNames.Unity_Bankong_History,
            "MainScreenIconBankingHistory") {
            this.DefaultMatcher = new GameStretchMatcher();
            this.mCaptionTerms = new string[] { "TransactionID", "time", "depositAmount", "BankingHistoryType", "status", "BankingHistoryTransactionMethod" };

            this.mLoading = new GUILoadingAnimation(Game, string.Empty, Game.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name);

            this.AddChild(this.mHistory = new GUIBankingHistorySelection(app, AppLayoutNames.Unity_Combo_Container));
            this.AddChild(this.mCaptions = new GUICaptionContainer(app, AppLayoutNames.Unity_Container_Captions_Bankong_History,
            AppLayoutNames.Unity_Container_Captions_Bankong_History, mCaptionTerms));

            this.AddChild(this.mItems = new GUIScrollList(app, AppLayoutNames.Unity_Scrollable_Area));

            this.mItems.LastItemVisible += new Action(lastItemVisible);
            this.mHistory.Requery += new Action(this.requery);
            this.mItems.OnItemSelected += this.ListItemSelected;

            ClearList();
        }

        /// <summary>
        /// Requests the next page only if the last page was full and no request is pending.
        /// </summary>
        private void lastItemVisible() {
            if (this.mHasNext && this.mCurrentRequest == null) {
                this.RequestData();
            }
        }

        /// <summary>
        /// A login or logout replaces the list with the loading row, so no rows from the previous
        /// session remain.
        /// </summary>
        public void Initialize() {
            this.Game.Model.Connection.OnLoggedIn += (object sender, PlatformLoggedInEventArgs e) => {
                ClearList();
            };

            this.Game.Model.Connection.OnLoggedOut += (object sender, EventArgs e) => {
                ClearList();
            };
        }
        private void requery() {
            this.mCount = 0;
            this.RequestData();
        }

        private void ListItemSelected(object sender, GameItemSelectedEventArgs args) {
            GameLogger.DebugLog("item selected");
            if (args.Item is IScrollListCollapseItem) {
                int index = ((IScrollListCollapseItem)args.Item).CollapseIndex;
                if (index != -1) {
                    GameLogger.DebugLog("collapse called");
                    this.mItems.ToogleCollapse(index);
                }
            }
        }

        /// <summary>
        /// For the first page, the list is reset to just the loading row. The end date is moved to
        /// the last second of its day so the whole day is included; a selected midnight becomes
        /// 23:59:59 of the same date. An absent or null transaction type is sent as an empty
        /// string.
        /// </summary>
        public void RequestData() {
            if (mCount == 0) {
                ClearList();
            }

            DateTime? to = this.mHistory.To.Selection;
            DateTime? from = this.mHistory.From.Selection;

            if (to != null) {
                to = to.Value.AddDays(1).AddSeconds(-1);
            }

            string transactionType = string.Empty;

            GUIComponent selected = this.mHistory.Transaction.SelectedItem;
            if (selected != null) {
                TranscationTypeData transaction = selected.Tag as TranscationTypeData;
                if (transaction != null) {
                    transactionType = transaction.PostData;
                }
            }

            GameLogger.DebugLog("banking type", transactionType); 

            if (transactionType == null) {
                transactionType = string.Empty;
            }

            // Storing the request marks it as in flight, and only its reply is accepted.
            this.mCurrentRequest = new AppTransactionHistoryData(from, to, this.mCount, this.mTakeCount, transactionType);
            Game.Model.BankingModel.RequestBankingHistory(this.mCurrentRequest, PositionResult);
        }


        /// <summary>
        /// Leaves only the loading row in the list.
        /// </summary>
        private void ClearList() {
            this.mItems.Clear(false);
            this.mLoading.RequestLayout();
            this.mItems.AddItem(this.mLoading, false);
            this.mItems.RequestLayout();
        }


        /// <summary>
        /// Replies for any request other than the current one are ignored, such as a page requested
        /// before a requery.
        /// </summary>
        private void PositionResult(AppTransactionHistoryData data) {
            if (this.mCurrentRequest != data) {
                return;
            }

            this.mCurrentRequest = null;
            // The first page replaces everything; later pages only remove the trailing loading
            // row.
            if (this.mCount == 0) {
                this.mItems.Clear(false);
            } else {
                if (this.mItems.Count > 0) {
                    this.mItems.RemoveAt(this.mItems.Count - 1, false);
                }
            }

            // A missing, invalid or erroneous reply adds nothing and leaves mHasNext unchanged.
            if (data != null && data.Result != null && data.Result.isValid() && data.Errors == null) {
                int before = this.mItems.Count;
                List<GUIComponent> items = ListItemCreator.FromBankingHistory(this.Game, data.Result.result);
                this.mItems.AddItems(items, false);

                int add = data.Result.result.Length; // rows the server sent: each makes a row and its receipt in the list
                this.mCount += add;

                // A full page of 25 rows raises mCount to 25, appends the loading row and allows
                // the next request at offset 25. A page of 10 rows ends paging.
                if (add >= mTakeCount) {
                    mLoading.RequestLayout();
                    this.mItems.AddItem(this.mLoading, false);
                    this.mHasNext = true;
                } else {
                    this.mHasNext = false;
                }
            }


            this.mItems.Visible = true;
            this.mItems.RequestLayout();
            this.mItems.ResetLastItemEvent();
        }


        /// <summary>
        /// Every entry reloads from the first page.
        /// </summary>
        public void Enter() {
            this.requery();
        }

        public bool CanEnter() {
            return this.Game.Model.Connection.IsLoggedIn;
        }

        public void Exit() {
        }
    }
}
