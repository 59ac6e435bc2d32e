/*
 * Switches one panel between three views, open positions with a profit summary, expired positions
 * and expired rates, by swapping child containers and layouts. The mode string mMode and the
 * chosen game id mCurrentGame are shared by every handler. A game multi-select chooses whose
 * positions are listed, and position refresh events from the connection refill the list only in
 * open mode. Update periodically recomputes estimated profits and asks the game selector for a new
 * layout about once a second.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// Main controler for positions
    /// 
    /// Listen for position on changes, and update them according to currenc mode
    /// </summary>
    public class GUIPositionsContainerScreen : GUICaptionPanel
    {
        public GUIPositionsContainerScreen(PrivotiaApplicationBase app, string name)
            : base(app, name, AppLayoutNames.Unity_Open_Position_Screen, "openPositions")
        {
            GameFontInfo info = app.Resources.PositionInfoOptionsFont;
            AddChild(mGameSelection = new GUIGameMultiSelect(app, AppLayoutNames.Unity_Multiselect_Platforms_expired));
            mGameSelection.Wrap = true;
            AddChild(mOpenContainer = new GUIOpenPositionContainer(app, AppLayoutNames.Unity_Open_Positions_Big, AppLayoutNames.Unity_Open_Positions_Big));
            mGameSelection.OverrideMatcher = new GameRelativeDistanceMatcher(Game.ResourceManager);
            IGameLayoutScreenMatcher matcher = new AppDeskMatcher(
                new GameCustomAnchorMatcher(new UnityEngine.Vector2(0f, 0f)),
                new GameCustomAnchorMatcher(new UnityEngine.Vector2(0f, 0f)),
                new GameCustomAnchorMatcher(new UnityEngine.Vector2(1.0f, 1.0f)),
                new GameCustomAnchorMatcher(new UnityEngine.Vector2(1.0f, 1.0f)));
            mCaption.OverrideMatcher = new GameCustomAnchorMatcher(new Vector2(0f, -1f));
            // The expired and rates containers are built but not yet attached; SetExpired and
            // SetRates add them, while the open container is attached at once to match the initial
            // "open" mode.
            mExpiredContainer = new GUIExpiredPositionsContainer(app, AppLayoutNames.Unity_Expired_Positions_Big, AppLayoutNames.Unity_Expired_Positions_Big);
            mExpiredContainer.OverrideMatcher = matcher;
            mRatesContainer = new GUIExpiredRatesContainer(app, AppLayoutNames.Unity_Expired_Positions_Big, AppLayoutNames.Unity_Expired_Positions_Big,false);
            mRatesContainer.OverrideMatcher = matcher;
            mOpenContainer.OverrideMatcher = matcher;
            mGameSelection.OnItemSelected += itemSelected;
            // The handler and every container exist before this selection is invoked, so selecting
            // the first game can fill the open list immediately.
            mGameSelection.SelectAndInvoke(0);

            Game.Model.Connection.OnPositionDataRefresh += PositionRefreshEvent;
            AddChild(mProfits = new GUIProfitsContainer(app, AppLayoutNames.Unity_Container_Profits));
        }

        public GUIOpenPositionContainer mOpenContainer
        {
            get;
            private set;
        }
        private string mMode = "open";

        /// <summary>
        /// Profit recomputation runs only when this accumulator's Update returns true.
        /// </summary>
        private TimedAccumilator mPositionUpdater = new TimedAccumilator(0.4f);

        protected override void Update()
        {
            base.Update();

            if (mPositionUpdater.Update())
            {
                if (mProfits.Visible)
                {
                    decimal value = mOpenContainer.GetEstimatedProfits();
                    mProfits.SetProfits(mCurrentGame, value);
                }
            }
            // Uses unscaled real time; the field starts at 0, so the first request comes once more
            // than a second has passed since startup.
            if (Time.realtimeSinceStartup - mLastTimeLayoutRequest > 1f)
            {
                mLastTimeLayoutRequest = Time.realtimeSinceStartup;
                mGameSelection.RequestLayout();
            }
        }

        protected override void OnInheritedVisiblityChanged()
        {
            base.OnInheritedVisiblityChanged();
        }
        private void itemSelected(object sender, MultiSelectItemSelectedEventArgs e)
        {
            mCurrentGame = e.Id;
            // A null id leaves mCurrentGame null, so every refresh below skips until a game is
            // chosen; rates mode ignores the game.
            if (mCurrentGame == null) { return; }
            if (mMode == "open")
            {
                mOpenContainer.FillList(mCurrentGame);
            }
            else if (mMode == "expired")
            {
                mExpiredContainer.SelectGame(mCurrentGame);
            }
        }


        public void PositionRefreshEvent(object sender, EventArgs args)
        {
            PositionDataRefresh();
        }

        public void PositionDataRefresh()
        {
            // Only open mode reacts to refresh events; the expired list changes only on game
            // selection or SetExpired.
            if (mCurrentGame == null) { return; }
            if (mMode == "open")
            {
                mOpenContainer.FillList(mCurrentGame);
            }
        }

        public override void RefreshData()
        {
            base.RefreshData();
            PositionDataRefresh();
        }

        public void SetOpen()
        {
            mMode = "open";
            mGameSelection.Visible = true;
            mCaption.SetResourceText("openPositions");
            // The other containers are detached before the layout changes and the open container
            // and profits are attached after it, so only one view is ever a child at a time.
            RemoveChild(mExpiredContainer);
            RemoveChild(mRatesContainer);
            ChangeLayout(AppLayoutNames.Unity_Open_Position_Screen);
            AddChild(mOpenContainer);
            AddChild(mProfits);
            if (mCurrentGame != null)
            {
                mOpenContainer.FillList(mCurrentGame);
            }
        }

        public void SetExpired()
        {
            mMode = "expired";
            mGameSelection.Visible = true;
            mCaption.SetResourceText("expiredPositions");
            RemoveChild(mOpenContainer);
            RemoveChild(mRatesContainer);
            RemoveChild(mProfits);
            ChangeLayout(AppLayoutNames.Unity_Expired_Position_Screen);
            AddChild(mExpiredContainer);
            if (mCurrentGame != null)
            {
                mExpiredContainer.SelectGame(mCurrentGame);
            }
        }

        public void SetRates()
        {
            mMode = "rates";
            // Rates are not per game, so the game selector is hidden and the list reloads every
            // time this tab is shown.
            mGameSelection.Visible = false;
            mCaption.SetResourceText("expiredRatesCaption");
            RemoveChild(mOpenContainer);
            RemoveChild(mExpiredContainer);
            RemoveChild(mProfits);
            ChangeLayout(AppLayoutNames.Unity_Expired_Position_Screen);
            AddChild(mRatesContainer);
            mRatesContainer.Refresh();
        }

        #region data

        private GUIGameMultiSelect mGameSelection;
        private string mCurrentGame;
        private GUIExpiredPositionsContainer mExpiredContainer;
        private GUIExpiredRatesContainer mRatesContainer;
        private GUIProfitsContainer mProfits;

        private float mLastTimeLayoutRequest;

        #endregion
    }
}
