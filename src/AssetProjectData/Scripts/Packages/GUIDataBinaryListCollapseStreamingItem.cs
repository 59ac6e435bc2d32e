/*
 * Expanded body for an open binary-option position: a chart of the option's asset, plus double-up,
 * rollover and sell buttons with captions and descriptions. FillFromPosition stores the position
 * and option and prepares a graph request, which the base CollapseStart hands to the chart when
 * the row opens. The chart's data-available event then lets the base class show the content. While
 * expanded, Update re-evaluates each frame which buttons the game logic allows at the parent row's
 * current asset rate, and each click repeats that check before calling the matching action on
 * mGame. Subclasses supply mGame and GetAssetData.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class GUIDataBinaryListCollapseStreamingItem : GUIDataListCollapseItemBase
	{
		private GUIImage mSep1;
		private GUIImage mSep2;
		private GUILabel mDoubleUpCaption;
		private GUILabel mDoubleUpDesc;
		private GUILabel mRolloverCaption;
		private GUILabel mRolloverDesc;
		private GUILabel mSellPositionCaption;
		private GUILabel mSellPositionDesc;

		/// <summary>
		/// Game logic that decides on and performs sell, rollover and double-up. Subclasses set it
		/// in their constructors, and every button check uses it.
		/// </summary>
		protected GameLogicBase mGame;

		public GUIIconButtonItem DoubleUp { get; private set; }
		public GUIIconButtonItem RollOver { get; private set; }
		public GUIIconButtonItem Sell { get; private set; }

		/// <summary>
		/// Maps an option to the asset whose rates the chart requests; called from
		/// FillFromPosition.
		/// </summary>
		protected abstract AppPlatformAssetData GetAssetData(AppPlatformBinaryOption option);

		public GUIDataBinaryListCollapseStreamingItem(PrivotiaApplicationBase app, string name, string layout,
			string bgDrawableName, bool horizStretch, bool vertiStretch)
			: base(app, name, layout, bgDrawableName, horizStretch, vertiStretch)
		{
			AddChild(mSep1 = new GUIImage(app, AppLayoutNames.Unity_Image_Separator1, app.Resources.SpriteSheetCommon.Unity_OpenPosition_Hor_Separator.Name));
			AddChild(mSep2 = new GUIImage(app, AppLayoutNames.Unity_Image_Separator2, app.Resources.SpriteSheetCommon.Unity_OpenPosition_Hor_Separator.Name));

			AddChild(mDoubleUpCaption = new GUILabel(app, AppLayoutNames.Unity_Caption_DoubleUp, string.Empty, app.Resources.CollapseItemCaptionFont));
			AddChild(mDoubleUpDesc = new GUILabel(app, AppLayoutNames.Unity_Label_DoubleUp, string.Empty, app.Resources.CollapseItemDescFont));
			mDoubleUpDesc.TextClip = true;
			mDoubleUpDesc.WordWrap = true;
			AddChild(mRolloverCaption = new GUILabel(app, AppLayoutNames.Unity_Caption_Rollover, string.Empty, app.Resources.CollapseItemCaptionFont));
			AddChild(mRolloverDesc = new GUILabel(app, AppLayoutNames.Unity_Label_Rollover, string.Empty, app.Resources.CollapseItemDescFont));
			mRolloverDesc.TextClip = true;
			mRolloverDesc.WordWrap = true;
			AddChild(mSellPositionCaption = new GUILabel(app, AppLayoutNames.Unity_Caption_Sell, string.Empty, app.Resources.CollapseItemCaptionFont));
			AddChild(mSellPositionDesc = new GUILabel(app, AppLayoutNames.Unity_Label_Sell, string.Empty, app.Resources.CollapseItemDescFont));
			mSellPositionDesc.TextClip = true;
			mSellPositionDesc.WordWrap = true;

			AddChild(DoubleUp = new GUIIconButtonItem(app, AppLayoutNames.Unity_Button_Double_Up, app.Resources.SpriteSheetCommon.Unity_Layout_Positon_Double_NOBG.Name));
			AddChild(RollOver = new GUIIconButtonItem(app, AppLayoutNames.Unity_Button_Rollover, app.Resources.SpriteSheetCommon.Unity_Layout_Positon_RollOver_NOBG.Name));
			AddChild(Sell = new GUIIconButtonItem(app, AppLayoutNames.Unity_Button_Sell, app.Resources.SpriteSheetCommon.Unity_Layout_Positon_Sell_NOBG.Name));

			AddChild(mPositionGraph = new GUIContainerGraph(app, AppLayoutNames.Unity_Layout_Open_Positon_Graph, false, false));
			mPositionGraph.DisplayMultiSelect = false;

			mDoubleUpCaption.SetResourceText("doubleup");
			mDoubleUpCaption.Alignment = TextAnchor.MiddleLeft;
			mDoubleUpDesc.SetResourceText("openPositionChartDoubleUpDescription");
			mDoubleUpDesc.Alignment = TextAnchor.MiddleLeft;
			mRolloverCaption.SetResourceText("rollover");
			mRolloverCaption.Alignment = TextAnchor.MiddleLeft;
			mRolloverDesc.SetResourceText("openPositionChartRolloverDescription");
			mRolloverDesc.Alignment = TextAnchor.MiddleLeft;
			mSellPositionCaption.SetResourceText("sell");
			mSellPositionCaption.Alignment = TextAnchor.MiddleLeft;
			mSellPositionDesc.SetResourceText("openPositionChartSellDescription");
			mSellPositionDesc.Alignment = TextAnchor.MiddleLeft;

			DoubleUp.SetTextResources("doubleup");
			RollOver.SetTextResources("rollover");
			Sell.SetTextResources("sell");

			Sell.OnClick += sellClick;
			RollOver.OnClick += rolloverClick;
			DoubleUp.OnClick += doubleUpClick;

			// Chart data arrival drives the base class's logic for showing the content.
			mPositionGraph.GraphDataAvailable += this.DataAvailable;

			// Runs last so every child added above, apart from the background, is animated
			// together.
			SetGuiToAnimateList();
		}
        
        protected override void Update()
        {
            base.Update();
            
            // IsCollapsed becomes true in the base CollapseEnd once an open finishes, so buttons
            // are re-evaluated only while the body is expanded.
            if (IsCollapsed)
            {
                DoButtons();
            }
        }

        private void SetButtonAlpha(GUIIconButtonItem a, float alpha, bool enabled)
        {
            a.Button.Alpha = alpha;
            a.Alpha = alpha;
            a.Button.Enabled = enabled;
        }

        private void DisableAll(float alpha)
        {
            SetButtonAlpha(Sell, alpha, false);
            SetButtonAlpha(RollOver, alpha, false);
            SetButtonAlpha(DoubleUp, alpha, false);
        }

        /// <summary>
        /// Three levels apply. Outside data mode, all buttons are hidden (alpha 0) and disabled.
        /// With no current asset or no current rate, they are dimmed to 0.3 and disabled. Otherwise
        /// each button is enabled at full alpha, or dimmed and disabled, according to its own mGame
        /// check at the current rate.
        /// </summary>
        private void DoButtons()
        {
            if (!mIsDataMode)
            {
                DisableAll(0.0f);
                return;
            }

			if (((GUIStreamingListItemBase)Parent).CurrentAsset == null || !((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.HasValue)
            {
                DisableAll(0.3f);
                return;
            }

			if (mGame.CanSell(mPosition, ((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.Value)){                
                SetButtonAlpha(Sell, 1.0f,true);
            }
            else
            {
                SetButtonAlpha(Sell, 0.3f, false);
            }

			if (mGame.CanRollover(mPosition, ((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.Value)){                
                SetButtonAlpha(RollOver, 1.0f, true);
            }
            else
            {
                SetButtonAlpha(RollOver, 0.3f, false);
            }

			if (mGame.CanDoubleUp(mPosition, ((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.Value))
            {                
                SetButtonAlpha(DoubleUp, 1.0f, true);
            }
            else
            {
                SetButtonAlpha(DoubleUp, 0.3f, false);
            }
        }

		private void doubleUpClick()
        {
            // The state is checked again at click time, so an action starts only if the game logic
            // allows it at the rate current at that moment; a missing rate does nothing.
            if (mPosition != null && Parent != null && ((GUIStreamingListItemBase)Parent).CurrentAsset != null)
            {
					if (!((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.HasValue)
					{
						return;
					}

				if (mGame.CanDoubleUp(mPosition, ((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.Value))
                {
                    mGame.StartDoubleUp(mPosition, ((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.Value);
                }
            }
        }

        /// <summary>
        /// Same guards as doubleUpClick, then rolls the position over at the current rate.
        /// </summary>
        private void rolloverClick()
        {
            if (mPosition != null && Parent != null && ((GUIStreamingListItemBase)Parent).CurrentAsset != null)
            {
				if (!((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.HasValue)
					{
						return;
					}

				if (mGame.CanRollover(mPosition, ((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.Value))
                {
                    mGame.RollOverPosition(mPosition, ((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.Value);
                }
            }
        }

        /// <summary>
        /// Same guards as doubleUpClick, then sells the position at the current rate.
        /// </summary>
        private void sellClick()
        {
            if (mPosition != null && Parent != null && ((GUIStreamingListItemBase)Parent).CurrentAsset != null)
            {
				if (!((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.HasValue)
					{
						return;
					}
				if (mGame.CanSell(mPosition, ((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.Value))
                {
                    mGame.SellPosition(mPosition, ((GUIStreamingListItemBase)Parent).CurrentAsset.CurrentRate.Value);
                }
            }
        }

        /// <summary>
        /// Ignores null, invalid and identical (same instance) positions. It also stops without
        /// storing anything if the option cannot be found, the option lacks an end date or the
        /// position lacks an open timestamp.
        /// </summary>
        public void FillFromPosition(AppBinaryPlatformPosition position)
        {
            if (position == null)
            {
                return;
            }

            if (!position.Validate())
            {
                return;
            }
            
            if (mPosition == position)
            {
                return;
            }

            // A different position id makes any cached collapse data stale, so it is dropped, even
            // if a later check returns early.
            if (mPosition != null)
            {
                if (mPosition.PositionIdString != position.PositionIdString)
                {
                    CollapseData = null;
                }
            }

			// position.optionId must have a value here; its string form and the game id look up
			// the option.
			AppPlatformBinaryOption option = (AppPlatformBinaryOption)Game.Model.GetOptionByOptionId(position.GameId, position.optionId.Value.ToString());
            if (option == null)
            {
                return;
            }

            if (!option.endDate.HasValue ||
                !position.dateTimestamp.HasValue)
            {
                return;
            }

            mOption = option;
            mPosition = position;

			// The chart ends at the option's expiry and spans from the position's open time to
			// that expiry. For example, a position opened ten minutes before expiry shows a
			// ten-minute window.
			mPositionGraph.GraphView.OverrideEndDate = GameCommon.UnixTimeStampToDateTime(mOption.endDateTimestamp.Value);
            mPositionGraph.DisplayTime = GameCommon.UnixTimeStampToDateTime(mOption.endDateTimestamp.Value) -
				GameCommon.UnixTimeStampToDateTime(((AppBinaryPlatformPosition)mPosition).dateTimestamp.Value);
            // The chart stays hidden until data mode shows the content.
            mPositionGraph.Visible = false;

			AppPlatformAssetData asset = GetAssetData(option);

			// Only stored here: the base CollapseStart gives it to the chart when the row opens,
			// and DataAvailable clears it.
			mRequest = new AppGraphDataRequest(option.GameId, asset, option, "Regular");
        }

        public override float CollapseStart(bool open)
        {
            // Delegates to the base open/close handling; the result is the time to wait for a
            // closing animation, or zero.
            float retVal = base.CollapseStart(open);
            
            return retVal;
        }

        public override void CollapseEnd(bool open)
        {
            base.CollapseEnd(open);
        }

    }
}
