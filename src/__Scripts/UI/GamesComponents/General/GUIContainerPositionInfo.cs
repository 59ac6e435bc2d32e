/*
 * Bottom panel that switches between three tabs, open positions, expired positions and expired
 * rates, plus a game selector and a profit summary. Tab and game selections set the visibility of
 * the inner containers and refill whichever one is showing. The expired and rates tabs require a
 * login; when logged out, they start the login flow instead. Initialize selects the binary game
 * and hooks the model's game-change and login events. Update refreshes the profit estimate and
 * drives the open list every frame.
 */
using UnityEngine;
using AssemblyCSharp;
using System.CodeDom;

namespace AssemblyCSharp
{
    public enum ListDisplayPosition { isAbove, isBelow };

    
 
    public class GUIContainerPositionInfo:GUIBackgroundLayoutPanel,IPositionDataInput,IMVCItem,IPositionDataView,IViewBase
    {
        public GUIOpenPositionContainer mOpen
        {
            get;
            private set;
        }

        /// <summary>
        /// Ids "open", "expired" and "rates" are the values compared in PositionSelected.
        /// </summary>
        IGUIMultiSelectItem[] PositionMultiSelectItems;
        public GUIMultiSelect Positions;
        public GUIGameMultiSelect Games;
        public string CurrentGame;
        GameLogicBase mGameLogic;
        GUIExpiredRatesContainer mRates;
        GUIExpiredPositionsContainer mExpired;
        GUIProfitsContainer mProfits;

        TimedAccumilator mPositionUpdater = new TimedAccumilator(0.4f);

        public GUIContainerPositionInfo(PrivotiaApplicationBase app)
            : base(app, AppLayoutNames.Unity_Container_AllPositions, AppLayoutNames.Unity_Container_AllPositions, app.Resources.SpriteSheetCommon.Unity_Black_bg.Name)
        {
            GameFontInfo tabFont = app.Resources.BottomPositionContainerFont;
            GameFontInfo buttonFont = app.Resources.PositionInfoOptionsFont;
            PositionMultiSelectItems = new IGUIMultiSelectItem[] {
                new ButtonMultiSelectItem("open", app.Resources.SpriteSheetCommon.Unity_Position_Tab.Name,app.Resources.SpriteSheetCommon.Unity_Position_Tab_Active.Name, "openPositions", tabFont),
                new ButtonMultiSelectItem("expired", app.Resources.SpriteSheetCommon.Unity_Position_Tab_Middle.Name, app.Resources.SpriteSheetCommon.Unity_Position_Tab_Active_Middle.Name, "expiredPositions", tabFont),
                new ButtonMultiSelectItem("rates", app.Resources.SpriteSheetCommon.Unity_Position_Tab.Name, app.Resources.SpriteSheetCommon.Unity_Position_Tab_Active.Name, "expiredRatesCaption", tabFont, true)
            };

            foreach (var more in PositionMultiSelectItems)
            {
                if (more is ButtonMultiSelectItem)
                {
                    ((ButtonMultiSelectItem)more).Alignment = TextAnchor.MiddleCenter;
                    ((ButtonMultiSelectItem)more).TextLayoutName = AppLayoutNames.Unity_Small_TabBTN_Layout;
                }

            }
            this.AddChild(Games = new GUIGameMultiSelect(app, AppLayoutNames.Unity_Multiselect_Platforms_expired));
            Games.Wrap = true;

            Games.OverrideMatcher = new GameRelativeDistanceMatcher(app.ResourceManager);



            // One matcher instance is shared by the open, expired and rates containers.
            IGameLayoutScreenMatcher InnerScreenMatcher = new AppDeskMatcher(new GameCustomAnchorMatcher(new Vector2(0,0)), new GameCustomAnchorMatcher(new Vector2(0,0)), new GameCustomAnchorMatcher(new Vector2(1,1)),  new GameCustomAnchorMatcher(new Vector2(1,1)));
            this.AddChild(mExpired = new GUIExpiredPositionsContainer(app, AppLayoutNames.Unity_Container_Position_expired));
            this.mExpired.AlignCenter();
            this.mExpired.IsMain = true;
            this.mExpired.OverrideMatcher = InnerScreenMatcher;
            this.mExpired.Visible = false;

            this.AddChild(mRates = new GUIExpiredRatesContainer(app, AppLayoutNames.Unity_Container_Expired_Rates,true));
            this.mRates.OverrideMatcher = InnerScreenMatcher;
            this.mRates.Visible = false;
            this.mRates.IsMain = true;

            // The two-argument constructor uses the same layout constant for both name and layout.
            this.AddChild(this.mOpen = new GUIOpenPositionContainer(app, AppLayoutNames.Unity_Container_Position_Info));

            this.mOpen.OverrideMatcher = InnerScreenMatcher;
            this.mOpen.IsMain = true;
          

            

            
            
            this.AddChild(Positions = new GUIMultiSelect(app, AppLayoutNames.Unity_Multiselect_Tabs_expired, PositionMultiSelectItems));
            this.AddChild(this.mProfits = new GUIProfitsContainer(app, AppLayoutNames.Unity_Container_Profits));

            // Handlers are attached before "open" is set as the starting tab.
            Games.OnItemSelected += GameSelected;
            Positions.OnItemSelected += PositionSelected;
            Positions.SelectedItem = "open";
        }

        /// <summary>
        /// Routes a tab choice. Any id other than "open" or "expired" takes the rates branch.
        /// </summary>
        void PositionSelected(object sender, MultiSelectItemSelectedEventArgs args)
        {

            if (args.Id == "open")
            {
                // mOpen is made visible before FillList, because FillList returns early while
                // mOpen is hidden.
                mOpen.Visible = true;
                mProfits.Visible = true;
                this.mExpired.Visible = false;
                this.mRates.Visible = false;
                this.FillList();
                this.Games.Visible = true;
              
            }
            else if (args.Id == "expired")
            {
                // When logged out, the login flow starts and the tab selection goes back to
                // "open", leaving the visible containers unchanged.
                if (Game.Model.Connection.IsLoggedIn == false)
                {
                    Game.Model.UserModel.StartLoginFlow();
                    Positions.SelectedItem = "open";
                }
                else
                {
                    this.DoExpired();
                    mOpen.Visible = false;
                    mProfits.Visible = false;
                    this.mExpired.Visible = true;
                    this.mRates.Visible = false;
                    this.Games.Visible = true;
                }
            }
            else
            {
                if (Game.Model.Connection.IsLoggedIn == false)
                {
                    Game.Model.UserModel.StartLoginFlow();
                    Positions.SelectedItem = "open";
                }
                else
                {
                    this.DoRates();
                    mOpen.Visible = false;
                    mProfits.Visible = false;
                    this.mExpired.Visible = false;
                    this.mRates.Visible = true;
                    this.Games.Visible = false;
                }
            }

        }

        public void Open()
        {

           
        }

        public void Close()
        {
           
        }

        public void Initialize()
        {
            // Selecting and invoking "binary" runs GameSelected, which sets CurrentGame and fills
            // the open list.
            Games.SelectAndInvoke("binary");

            Game.Model.GameSelectionModel.SelectedGameChanged += selectedGameChange;

            Game.Model.Connection.OnLoggedIn += loggedIn;
            // On logout the open tab is selected and invoked, so the expired and rates views,
            // which require a login, are left.
            Game.Model.Connection.OnLoggedOut += (sender, e) => { Positions.SelectAndInvoke("open"); };
        }

        void selectedGameChange(object position, GameLogicBase game)
        {
            this.SetGame(game.GameName);
            this.FillList();
        }

        public void PositionDataRefresh()
        {
            if (this.CurrentGame != null)
            {
                this.FillList();
            }
        }

        void loggedIn(object sender, PlatformLoggedInEventArgs e)
        {
            if (CurrentGame != null)
            {
                this.FillList();
            }
        }

        public override void RefreshData()
        {
            this.FillList();
        }

        /// <summary>
        /// Profits are computed from the open list only while the profit panel is visible.
        /// ForceUpdate then runs the open list's Update.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (mProfits.Visible)
            {
                var profit = mOpen.GetEstimatedProfits();
                mProfits.SetProfits(CurrentGame, profit);
            }
            mOpen.ForceUpdate();
           
        }

        void DoExpired()
        {
            this.mExpired.SelectGame(CurrentGame);


        }

        void DoRates()
        {
            this.mRates.Refresh();
        }


        /// <summary>
        /// Only acts while the open tab shows. The selector is synced to CurrentGame even when it
        /// is null, and only then does a null game stop the refill.
        /// </summary>
        void FillList()
        {
            if (this.mOpen.Visible == false)
                return;
            this.Games.SelectedItem = CurrentGame;
            if (this.CurrentGame == null)
                return;
            
            this.mOpen.FillList(CurrentGame);
            
        }

        void SetGame(string name)
        {
            CurrentGame = name;
            mGameLogic = Game.Model.GetGameLogic(name);
        }

        /// <summary>
        /// Only the visible tab is refreshed. The rates tab does not depend on the selected game
        /// here.
        /// </summary>
        void GameSelected(object sender, MultiSelectItemSelectedEventArgs args)
        {
            GameLogger.DebugLog("Selected");
            this.SetGame(args.Id);
            if (mOpen.Visible)
                this.FillList();
            if (mExpired.Visible)
                this.DoExpired();
        }

        
    }
}
