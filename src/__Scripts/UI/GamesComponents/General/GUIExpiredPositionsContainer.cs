/*
 * Shows a game's expired positions in pages of 20, loaded on demand as the user scrolls.
 * SelectGame or a requery from the filter row resets to the first page. RequestData asks the game
 * logic for a page from the current offset, and PositionResult appends rows, keeping a loading row
 * at the end while more pages may exist. Reaching that last row requests the next page. A
 * "Canceled" data-refresh event reloads from the first page three seconds later.
 */
using System;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIExpiredPositionsContainer:GUIPositionContainerBase
    {
        GUIExpiredPositionSelection mSelection;
        GameLogicBase mLogic;
        /// <summary>
        /// Handle of the latest request. Results carrying any other handle are ignored.
        /// </summary>
        object mOperationHandle;
        /// <summary>
        /// mCount is the paging offset, the number of positions loaded so far. mTakeCount is the
        /// page size.
        /// </summary>
        int mCount;
        int mTakeCount = 20;
        bool mHasNext;
        string[] mExpiredPositionCaptions;
        string[] mPairsExpiredPositionCaptions;
        GUILoadingAnimation mLoading;
        IGameViewInfo mViewInfo;

        /// <summary>
        /// Cancel state, checked in Update: when the cancel was seen, and the 3-second delay before
        /// the reload.
        /// </summary>
        bool mCanceled;
        float mTimeCanceled;
        float mTimeToCancel = 3;

        public GUIExpiredPositionsContainer(PrivotiaApplicationBase app,string name)
            : this(app, name,AppLayoutNames.Unity_Container_Position_expired)
        {
           
        }

        public GUIExpiredPositionsContainer(PrivotiaApplicationBase app, string name, string layoutName)
            : base(app, name, layoutName)
        {
            AddChild(this.mSelection = new GUIExpiredPositionSelection(app, AppLayoutNames.Unity_Combo_Container_expired));
            this.mSelection.OverrideMatcher = new GameRelativeDistanceMatcher(app.ResourceManager);
            this.mLoading = new GUILoadingAnimation(Game,string.Empty,Game.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name);

            
           
            mCaptionContainer.Visible = true;


            this.mSelection.Requery +=OnRequery;
            mScrollListItems.LastItemVisible += LastVisible;
            mScrollListItems.OnItemSelected += ListItemSelected;

            app.Model.Connection.OnPositionDataRefresh += OnPositionDataRefresh;

        }

        public void AlignCenter()
        {
            mSelection.AlignCenter();
        }

        public bool IsMain
        {
            get; set;
        }

        void OnPositionDataRefresh(object sender, EventArgs e)
        {
            // Only a SimpleEventArgs whose Arg is "Canceled" starts the delayed reload; other
            // refreshes are ignored here.
            if (e is SimpleEventArgs && ((SimpleEventArgs)e).Arg == "Canceled")
            {
                mTimeCanceled = Time.time;
                mCanceled = true;
            }
        }

        protected override void Update()
        {
            base.Update();
            // Time.time is scaled game time, so the 3-second delay follows Unity's time scale.
            if (mCanceled && Time.time - mTimeCanceled > mTimeToCancel)
            {
                mCanceled = false;
                this.mCount = 0;
                this.RequestData();
            }
        }

        void ListItemSelected(object sender, GameItemSelectedEventArgs args)
        {
            GameLogger.DebugLog("item selected");
            if (args.Item is IScrollListCollapseItem)
            {
                int collapseIndex = ((IScrollListCollapseItem)args.Item).CollapseIndex;
                if(collapseIndex!= -1)
                {
                    GameLogger.DebugLog("collapse called");
                    this.mScrollListItems.ToogleCollapse(collapseIndex);

                }

            }
        }




        /// <summary>
        /// Raised when the trailing row becomes visible. It fetches the next page only if the last
        /// page was full.
        /// </summary>
        void LastVisible()
        {
            if (this.mHasNext)
            {
                this.RequestData();
            }
        }

        void OnRequery()
        {
            mCount = 0;
            this.RequestData();
        }

        /// <summary>
        /// Does nothing without game logic. At offset 0, the list is replaced by the loading row
        /// first. The asset filter is the numeric id of the selected asset's data, or null when no
        /// asset or no such data is selected.
        /// </summary>
        public void RequestData()
        {
            if (this.mLogic != null)
            {
                if (this.mCount == 0)
                {
                    this.ClearList();
                }
                

                var from = mSelection.From.Selection;
                
                int? assetId = null;
                var selection = mSelection.Asset.SelectedItem;
                if (selection != null)
                {
                    var data = selection.Tag as AppPlatformAssetData;
                    if (data != null)
                    {
                        assetId = (int)data.id.Value;
                    }
                }

                
                // Storing the handle makes any response still pending from an earlier request
                // stale.
                this.mOperationHandle = this.mLogic.GetExpiredPositions(mCount, mTakeCount, from, assetId, this.PositionResult);
            }


        }

        /// <summary>
        /// Leaves only the loading animation as a placeholder until the first page arrives.
        /// </summary>
        void ClearList()
        {
            this.mScrollListItems.Clear(false);
            mLoading.RequestLayout();
            this.mScrollListItems.AddItem(mLoading, false);
            this.mScrollListItems.RequestLayout();
        }

        void PositionResult(ExpiredPositionsEventsArgs args)
        {
           
            // Drops stale results, for example a page requested before a game switch or requery.
            if (!object.ReferenceEquals(this.mOperationHandle, args.Action))
                return;
            this.mOperationHandle = null;
            if (this.mCount == 0)
            {
                this.mScrollListItems.Clear(false);
            }
            else
            {
                // On later pages, the trailing row, the loading item added by the previous page,
                // is removed before new rows are appended.
                if (this.mScrollListItems.Count > 0)
                    this.mScrollListItems.RemoveAt(this.mScrollListItems.Count - 1,false);
            }
            if (args.Data != null)
            {
                int prevSize = this.mScrollListItems.Count;
                if (this.mViewInfo != null)
                {
                    var list = this.mViewInfo.CreateExpiredPositionsList(0, Game, args.Data,mScrollListItems);
                    
                    if(IsMain)
                    {
                        foreach (var item in list)
                        {
                            if (item is GUIExpiredPositionListItem)
                            {
                                ((GUIExpiredPositionListItem)item).DeclareAsMainView();
                            }
                        }
                    }
                    this.mScrollListItems.AddItems(list, false);
                }
                // The count of returned positions, not of rows built, drives paging. For example,
                // 20 then 7 gives offsets 20 and 27: the first page adds a loading row and sets
                // mHasNext, and the second clears it.
                prevSize = args.Data.Count();
                this.mCount += prevSize;
                if (prevSize >= this.mTakeCount)
                {
                    mLoading.RequestLayout();
                    this.mScrollListItems.AddItem(mLoading,false);
                    this.mHasNext = true;
                }
                else
                {
                    this.mHasNext = false;
                }
            }
            this.mScrollListItems.Visible = true;
            this.mScrollListItems.RequestLayout();
            // Called after every result, including empty or stale-free ones with no data.
            this.mScrollListItems.ResetLastItemEvent();

        }


        public override void OnLayout(Rect newPosition)
        {
            base.OnLayout(newPosition);
        }

        /// <summary>
        /// Resets to the first page. A null game clears the logic and view info and requests
        /// nothing. Otherwise captions switch to the game's expired layout, when view info exists,
        /// and the first page is requested.
        /// </summary>
        public void SelectGame(string game)
        {
            this.mSelection.SelectGame(game);
            this.mCount = 0;
            if (game == null)
            {
                this.mLogic = null;
                this.mViewInfo = null;
            }
            else
            {
                this.mLogic = Game.Model.GetGameLogic(game);
                this.mViewInfo = ((PrivotiaApplication)Game).GetGameViewInfo(this.mLogic.GameName);
                if (this.mViewInfo != null)
                {
                    this.mCaptionContainer.ResetValues(this.mViewInfo.ExpiredCaptions, this.mViewInfo.ExpiredCaptionLayout(0));
                }
                this.RequestData();

            }
        }



        
    }
}
