/*
 * Shows the open positions of one game as rows in a scroll list and keeps those rows ticking.
 * FillList rebuilds the rows from the model's positions through the game's view info. Update
 * drives the rows on three rhythms. Every frame, sixty-second rows receive their remaining seconds
 * from a countdown dictionary shared by all instances. Once a second, that dictionary is topped up
 * and counted down, and a list refill is scheduled after approvals. Every 0.1 seconds, each
 * streaming row runs DoButtons. Initialize must be called to hook the model's position and login
 * events, and both login and logout empty the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
    public class GUIOpenPositionContainer:GUIPositionContainerBase,IMVCItem
    {
        /// <summary>
        /// Game id last passed to FillList. It is reused by GetEstimatedProfits and by the timed
        /// refill in Update, and it becomes null after FillList(null).
        /// </summary>
        string mGameName;

        float mNextUpdate = 0.4f;

        /// <summary>
        /// Timestamps of the last one-second and 0.1-second passes in Update. They use
        /// realtimeSinceStartup, so Unity's time scale does not stretch these intervals.
        /// </summary>
        float mLastTimeTick = 0;

        float mLastTimeTickDoButtons = 0;

        public GUIOpenPositionContainer(PrivotiaApplicationBase app, string name, string layoutName)
            : base(app, name, layoutName)
        {
            // Both dictionaries are static, so every instance shares them. Each construction
            // replaces them with empty ones for all instances.
            mPositionTimeDic = new Dictionary<string, float>();
            mPositionStopWatchDic = new Dictionary<string, double>();

            // Row selection only toggles collapse groups (see ListItemSelected).
            mScrollListItems.OnItemSelected += ListItemSelected;

            app.OnApplicationEnd += OnApplicationEnd;
        }

        public GUIOpenPositionContainer(PrivotiaApplicationBase app, string name)
            :this(app,name,AppLayoutNames.Unity_Container_Position_Info)
        {
        }


     

        public bool IsMain
        {
            get;
            set;
        }

        void OnApplicationEnd()
        {
        }

        /// <summary>
        /// The constructor subscribes to no model events, so Initialize must be called once the
        /// model exists. Each call adds the handlers again, so calling it twice makes each event
        /// fire its handler twice.
        /// </summary>
        public void Initialize()
        {
            Game.Model.TakePositionModel.OnPositionTaken += OnPositionTaken;
            Game.Model.TakePositionModel.OnPositionFinallyApproved += OnPositionFinallyApproved;

            Game.Model.Connection.OnLoggedOut += OnLoggedOut;
            Game.Model.Connection.OnLoggedIn += OnLoggedIn;

            
        }

        /// <summary>
        /// Both logout and login empty the list, so no rows from the previous session stay on
        /// screen.
        /// </summary>
        void OnLoggedOut(object sender, EventArgs e)
        {
            Clear();
        }

        void OnLoggedIn(object sender, PlatformLoggedInEventArgs e)
        {
            Clear();
        }
        
        void Clear()
        {
            this.ClearList(true);
        }

        void OnPositionTaken(object sender, TakePositionEventArgs args)
        {
        }    

        /// <summary>
        /// Countdown in one-second ticks, used by Update. At -1 it is idle. After an approval it is
        /// set to 3 and goes 3→2→1→0, and reaching exactly 0 refills the list about three seconds
        /// later. After that it keeps going negative and never triggers again until the next
        /// approval.
        /// </summary>
        long mRefillListTime = -1;

        void OnPositionFinallyApproved(object sender, TakePositionEventArgs args)
        {            
            // Refills right away and again once mRefillListTime has counted down, so rows can
            // reflect position data that arrives shortly after approval.
            FillList(mGameName);
            mRefillListTime = 3;
        }

        protected override void OnInheritedVisiblityChanged()
        {
            base.OnInheritedVisiblityChanged();
        }

        public bool SetProfitEstimates
        {
            get;
            set;
        }

        /// <summary>
        /// Rows that implement IDisposable are disposed before removal. The layout flag is passed
        /// straight to the scroll list's Clear.
        /// </summary>
        public void ClearList(bool layout)
        {
            

            foreach (GUIComponent item in mScrollListItems)
            {
                if(item is IDisposable)
                {
                    ((IDisposable)item).Dispose();
                }
            }
            mScrollListItems.Clear(layout);
        }

        /// <summary>
        /// Sums the game logic's profit estimate over every expanded row that has an asset, a
        /// stream position and a current rate. Collapsed rows and rows without a rate add nothing.
        /// The result is 0 when no logic exists for mGameName or when no row qualifies.
        /// </summary>
        public decimal GetEstimatedProfits()
        {
            var logic = Game.Model.GetGameLogic(this.mGameName);
            if (logic == null)
                return 0;
            decimal profit = 0;
            foreach (GUIComponent item in this.mScrollListItems)
            {
                var element = item as GUIStreamingListItemBase;
                if (element != null && element.IsCollapsed==false && element.CurrentAsset!=null && element.StreamPosition!=null)
                {
                    var rate = element.CurrentAsset.CurrentRate;
                    if (rate != null)
                    {
                        profit += logic.GetEstimatedProfit(element.StreamPosition, rate.Value);
                    }
                }
            }
            return profit;
        }

        protected override void OnGUI()
        {
            base.OnGUI();
            
        }

        public void ForceUpdate()
        {
            this.Update();
        }

        protected override void Update()
        {
            base.Update();

             // Runs every frame. Each sixty-second row gets its remaining seconds from the shared
             // countdown, and rows whose id has no countdown entry are not ticked.
             foreach (GUIComponent item in this.mScrollListItems)
            {
                if(item is GUISixtySecListItem)
                {
                    var sixtySecItem = item as GUISixtySecListItem;
                    var sixtySecPosition = sixtySecItem.PlatformPosition as App60SecPlatformPosition;
                    var id = sixtySecPosition.PositionIdString;
                    if(mPositionStopWatchDic.ContainsKey(id))
                    {
                        sixtySecItem.Tick(mPositionStopWatchDic[id]);
                    }                    
                }
            }

            // The one-second pass. It starts countdowns for new sixty-second positions, counts all
            // countdowns down, and advances the refill timer.
            if (UnityEngine.Time.realtimeSinceStartup - mLastTimeTick >= 1)
            {
                mLastTimeTick = UnityEngine.Time.realtimeSinceStartup;

                List<Action> StopBlock = new List<Action>();

                // Positions are collected from four fixed game ids whatever game this list shows,
                // so countdowns exist even for games not on screen.
                var positions = new List<AppPlatformPositionBase>();
                positions.AddRange(Game.Model.GetPositionsByGameId("binary"));
                positions.AddRange(Game.Model.GetPositionsByGameId("longTerm"));
                positions.AddRange(Game.Model.GetPositionsByGameId("pairs"));
                positions.AddRange(Game.Model.GetPositionsByGameId("sixtySeconds"));
                foreach (AppPlatformPositionBase item in positions)
                {
                    if(item is App60SecPlatformPosition)
                    {
                        var sixtypos = item as App60SecPlatformPosition;
                        var posId = sixtypos.PositionIdString;
                        if (!mPositionStopWatchDic.ContainsKey(posId))
                        {
                            // The starting seconds are the smaller of (end − taken time + 3) and
                            // the position's full length. For example, a 60 s position taken 20 s
                            // after its start gives min(40 + 3, 60) = 43. A position taken at its
                            // start gives min(63, 60) = 60.
                            mPositionStopWatchDic.Add(posId, UnityEngine.Mathf.Min((int)(((DateTime)sixtypos.endDate - sixtypos.GetTakenTime()).TotalSeconds) + 3, (int)(((DateTime)sixtypos.endDate - (DateTime)sixtypos.startDate).TotalSeconds)));
                        }
                    }
                }
                // Decrements and removals are queued rather than applied here, so the dictionary
                // is not changed while it is being enumerated. An entry already at or below 0 is
                // queued for both decrement and removal.
                foreach (KeyValuePair<string, double> item in mPositionStopWatchDic)
                {
                    string posid = item.Key;
                    double value = item.Value;
                    if (value <= 0)
                    {
                        StopBlock.Add(() => RemoveFromStopWatch(posid));
                    }
                    StopBlock.Add(() => DecreaseValueOnStopWatch(posid));
                }

                // The queue runs back to front. For an expired id, the decrement is queued after
                // the removal, so it runs first and the removal follows; a non-expired id is only
                // decremented.
                for (int i = StopBlock.Count - 1; i >= 0; i--)
                {
                    StopBlock[i]();
                    StopBlock.RemoveAt(i);
                }


                mRefillListTime--;
                if (mRefillListTime == 0)
                {
                    this.FillList(this.mGameName);
                }
            }
            // About ten times a second, every streaming row runs DoButtons.
            if (UnityEngine.Time.realtimeSinceStartup - mLastTimeTickDoButtons >= 0.1f)
            {
                mLastTimeTickDoButtons = UnityEngine.Time.realtimeSinceStartup;
                foreach (GUIComponent item in this.mScrollListItems)
                {
                    if (item is GUIStreamingListItemBase)
                    {
                        ((GUIStreamingListItemBase)item).DoButtons();
                    }
                }
            }
        }

        /// <summary>
        /// The key check tolerates ids that are already gone.
        /// </summary>
        void RemoveFromStopWatch(string posId)
        {
            if (mPositionStopWatchDic.ContainsKey(posId))
            {
                mPositionStopWatchDic.Remove(posId);
            }
        }

        void DecreaseValueOnStopWatch(string posId)
        {
            if (mPositionStopWatchDic.ContainsKey(posId))
            {
                mPositionStopWatchDic[posId]--;
            }
        }

        /// <summary>
        /// Passed to the view info when rows are built and otherwise untouched here. Being static,
        /// it is shared by every instance.
        /// </summary>
        static Dictionary<string, float> mPositionTimeDic;


        /// <summary>
        /// Remaining seconds per sixty-second position id. Entries are added and decremented in the
        /// one-second pass of Update and removed there once they reach 0 or below.
        /// </summary>
        static Dictionary<string, double> mPositionStopWatchDic;



        /// <summary>
        /// Rebuilds the rows for one game id. A null game leaves the list empty and mGameName null.
        /// </summary>
        public void FillList(string game)
        {
            Clear();

            mGameName = game;

            if (game == null)
                return;

            mNextUpdate = -1f;
            Action<IEnumerable<AppPlatformPositionBase>> callback = null;
            this.ClearList(false);
            // When the game has no view info, the captions are not reset and the list stays empty,
            // but a layout is still requested.
            IGameViewInfo viewInfo = ((PrivotiaApplication)Game).GetGameViewInfo( game);
            if (viewInfo != null)
			{
				mCaptionContainer.ResetValues(viewInfo.Captions, viewInfo.CaptionLayout(0));

                var posItms = Game.Model.GetPositionsByGameId(game);

                mScrollListItems.SetItems(viewInfo.CreateOpenPositionsList(0, Game, posItms,mScrollListItems,mPositionTimeDic), false);

                // Outside the main panel, streaming rows are told they sit in a secondary view.
                if (!IsMain)
                {
                    foreach (GUIComponent item in mScrollListItems)
                    {
                        if(item is GUIStreamingListItemBase)
                        {
                            ((GUIStreamingListItemBase)item).DeclareAsSecondaryView();
                        }
                    }
                }
            }
            this.mScrollListItems.RequestLayout();


        }

        /// <summary>
        /// Rows that report a collapse index toggle that group. A CollapseIndex of -1 means the row
        /// belongs to no group and selection does nothing.
        /// </summary>
        void ListItemSelected(object sender, GameItemSelectedEventArgs args)
        {
            GameLogger.DebugLog("item selected");
            if (args.Item is IScrollListCollapseItem)
            {
                int collapseIndex = ((IScrollListCollapseItem)args.Item).CollapseIndex;
                if (collapseIndex != -1)
                {
                    GameLogger.DebugLog("collapse called");
                    this.mScrollListItems.ToogleCollapse(collapseIndex);
                }
            }
        }
    }
}
