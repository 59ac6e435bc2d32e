/*
 * Shows one binary option position as a collapsible row in a scrolling list. FillFromPosition
 * resolves the position's option and asset from the main model, starts streaming graph data for
 * that asset, and fills the id, strike rate, direction arrow, times, investment and payout. On
 * each rate, doRate refreshes the payout label, and DoButtons enables Sell, Rollover and Double Up
 * from the binary game model's checks at the current rate. Those buttons call base click handlers,
 * and the InnerProcedure overrides pass the stored position and a rate back to the binary game
 * model. FillFromPosition must run first, because the overrides and IsOptionEndDate read the
 * position and option it stores.
 */
#pragma warning disable 1029

using System;

using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIBinaryListItem :
        GUIStreamingListItemBase,
        IScrollListCollapseItem,
        IScrollListCollapseable,
        IPayoutInfo
    {
        private GUILabel mPositionId;

        private GUIImage mAssetIcon;

        private GUIRateLabel mStrikeRate;

        private GUILabel mLabelAssetName;

        private GUIImage mCallPut;

        private GUILabel mPositionTime;

        private GUILabel mExpiryTime;

        private GUILabel mInvestment;

        private GUILabel mPayout;

        private GUIImage mChart;

        /// <summary>
        /// Amount of the position being shown. It is reset to zero at the start of every fill and
        /// returned by the Investment property.
        /// </summary>
        private decimal mInvestmentValue;

        #region Init

        /// <summary>
        /// Builds the fixed set of child widgets for one position row and wires the tap and action
        /// buttons. mCurrentRate, mSell, mRollover, mDoubleUpButton and mTap are fields of the base
        /// class.
        /// </summary>
        public GUIBinaryListItem(PrivotiaApplicationBase app)
            :
            base(app,
            string.Empty,
            AppLayoutNames.Unity_Layout_Binary_Positon,
            app.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name,
            true,
            false,
            app.Model.BinaryGameModel)
        {
            // With IgnoreUpdateBg set, UpdateBgColor returns early, so selecting this row never
            // swaps its background sprite.
            this.IgnoreUpdateBg = true;
            // Registers the row itself as the collapseable object the base class works with.
            this.mCollapseableThis = this;
            this.DefaultMatcher = new GameProportionalStrechLayoutMatcher();

            // All labels share this one font, and the two rate labels also take its Size as their
            // size argument.
            GameFontInfo mLabelsFont = app.Resources.BinaryListItemFont;

            this.AddChild(
                this.mPositionId = new GUILabel(app,
                                        AppLayoutNames.Unity_Label_Position,
                                        string.Empty,
                                        mLabelsFont));
            this.mPositionId.Alignment = TextAnchor.MiddleCenter;

            this.AddChild(
                this.mAssetIcon = new GUIImage(app,
                                        AppLayoutNames.Unity_Layout_Binary_Positon_Asset,
                                        null,
                                        true));

            this.AddChild(
                this.mStrikeRate = new GUIRateLabel(app,
                                        AppLayoutNames.Unity_Label_Strike_Rate,
                                        string.Empty,
                                        mLabelsFont,
                                        mLabelsFont.Size));
            this.mStrikeRate.OverrideMatcher = new GameStretchMatcher();

            this.AddChild(
                this.mCurrentRate = new GUIRateLabel(app,
                                        AppLayoutNames.Unity_Label_Current_Rate,
                                        string.Empty,
                                        mLabelsFont,
                                        mLabelsFont.Size));
            this.mCurrentRate.OverrideMatcher = new GameStretchMatcher();
            this.mCurrentRate.Alignment = TextAnchor.MiddleCenter;

            this.AddChild(
                this.mLabelAssetName = new GUILabel(app,
                                        AppLayoutNames.Unity_Label_Call_Put,
                                        string.Empty,
                                        mLabelsFont));
            this.mLabelAssetName.Alignment = TextAnchor.MiddleCenter;
            this.mLabelAssetName.TextClip = true;
            this.mLabelAssetName.Truncate = true;
            this.mLabelAssetName.TruncateAmount = 8;

            this.AddChild(
                this.mCallPut = new GUIImage(app,
                                        AppLayoutNames.Unity_Layout_Binary_Positon_Arrow));

            this.AddChild(
                this.mPositionTime = new GUILabel(app,
                                        AppLayoutNames.Unity_Label_Start_Date,
                                        string.Empty,
                                        mLabelsFont));
            this.mPositionTime.Alignment = TextAnchor.MiddleCenter;

            this.AddChild(
                this.mExpiryTime = new GUILabel(app,
                                        AppLayoutNames.Unity_Label_Expiry_Date,
                                        string.Empty,
                                        mLabelsFont));
            this.mExpiryTime.Alignment = TextAnchor.MiddleCenter;

            this.AddChild(
                this.mInvestment = new GUILabel(app,
                                        AppLayoutNames.Unity_Label_Investment,
                                        string.Empty,
                                        mLabelsFont));
            this.mInvestment.Alignment = TextAnchor.MiddleCenter;

            this.AddChild(
                this.mPayout = new GUILabel(app,
                                        AppLayoutNames.Unity_Label_Payout,
                                        string.Empty,
                                        mLabelsFont));
            this.mPayout.Alignment = TextAnchor.MiddleCenter;

            this.AddChild(
                this.mSell = new GUIButton(app,
                                        AppLayoutNames.Unity_Layout_Positon_Sell,
                                        app.Resources.SpriteSheetCommon.Unity_Layout_Positon_Sell.Name));

            this.AddChild(
                this.mRollover = new GUIButton(app,
                                        AppLayoutNames.Unity_Layout_Positon_RollOver,
                                        app.Resources.SpriteSheetCommon.Unity_Layout_Positon_RollOver.Name));

            this.AddChild(
                this.mDoubleUpButton = new GUIButton(app,
                                        AppLayoutNames.Unity_Layout_Positon_Double,
                                        app.Resources.SpriteSheetCommon.Unity_Layout_Positon_Double.Name));

            this.AddChild(
                this.mChart = new GUIImage(app,
                                        AppLayoutNames.Unity_Layout_Binary_Positon_Chart,
                                        app.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Detailed.Name));

            // The tap button uses the same layout name as the chart image. Its click goes through
            // the base selected method, which raises OnClickWithArgs.
            this.AddChild(
                this.mTap = new GUIButton(app,
                                        AppLayoutNames.Unity_Layout_Binary_Positon_Chart));
            this.mTap.TapOnly = true;

            this.mTap.OnClick += (this.selected);
            this.mSell.OnClick += SellClick;
            this.mRollover.OnClick += RolloverClick;
            this.mDoubleUpButton.OnClick += DoubleUp;
        }

        #endregion

        #region Inner

        /// <summary>
        /// Returns true once the model's UTC clock is past the option's end timestamp, which is
        /// converted from Unix time. The cast requires mOption to hold the binary option stored by
        /// FillFromPosition.
        /// </summary>
        protected override bool IsOptionEndDate()
        {
            return this.Game.Model.Time.UtcNow >
                   GameCommon.UnixTimeStampToDateTime(
                      ((AppPlatformBinaryOption)mOption).endDateTimestamp.Value);
        }

        /// <summary>
        /// Sets opacity and clickability together. Within this class, enabled buttons use alpha 1
        /// and disabled ones use 0.3.
        /// </summary>
        private void SetButtonAlpha(GUIButton a, float alpha, bool enabled)
        {
            a.Alpha = alpha;
            a.Enabled = enabled;
        }

        /// <summary>
        /// Dims and disables all three action buttons. It is used when there is no asset or no
        /// current rate to test against.
        /// </summary>
        private void DisableAll()
        {
            this.SetButtonAlpha(this.mSell, 0.3f, false);
            this.SetButtonAlpha(this.mRollover, 0.3f, false);
            this.SetButtonAlpha(this.mDoubleUpButton, 0.3f, false);
        }

        /// <summary>
        /// Starts a double-up of the stored position at the given rate. A null rate throws when
        /// Value is read.
        /// </summary>
        protected override void DoubleupInnerProcedure(decimal? rate)
        {
            this.Game.Model.BinaryGameModel.StartDoubleUp(
                this.PlatformPosition,
                rate.Value);
        }

        /// <summary>
        /// Rolls the stored position over at the given rate. A null rate throws when Value is read.
        /// </summary>
        protected override void RolloverInnerProcedure(decimal? rate)
        {
            this.Game.Model.BinaryGameModel.RollOverPosition(
                this.PlatformPosition,
                rate.Value);
        }

        /// <summary>
        /// Sells the stored position at the given rate. A null rate throws when Value is read.
        /// </summary>
        protected override void SellPositionInnerProcedure(decimal? rate)
        {
            this.Game.Model.BinaryGameModel.SellPosition(
                this.PlatformPosition,
                rate.Value);
        }

        #endregion

        #region GUIStreamingListItemBase

        /// <summary>
        /// Recomputes the state of the three action buttons. Each button is tested independently,
        /// so any mix of enabled and disabled is possible.
        /// </summary>
        public override void DoButtons()
        {
            if (this.CurrentAsset == null)
            {
                this.DisableAll();
                return;
            }
            // The latest streamed rate is the price every Can check uses, so the button states can
            // change with each rate update.
            decimal? v = this.CurrentAsset.CurrentRate;
            if (!v.HasValue)
            {
                this.DisableAll();
                return;
            }
            AppBinaryGame g = this.Game.Model.BinaryGameModel;
            if (g.CanSell(this.PlatformPosition, v.Value))
            {
                this.SetButtonAlpha(this.mSell, 1, true);
            }
            else
            {
                this.SetButtonAlpha(this.mSell, 0.3f, false);
            }
            if (g.CanRollover(this.PlatformPosition, v.Value))
            {
                this.SetButtonAlpha(this.mRollover, 1, true);
            }
            else
            {
                this.SetButtonAlpha(this.mRollover, 0.3f, false);
            }
            if (g.CanDoubleUp(this.PlatformPosition, v.Value))
            {
                this.SetButtonAlpha(this.mDoubleUpButton, 1, true);
            }
            else
            {
                this.SetButtonAlpha(this.mDoubleUpButton, 0.3f, false);
            }
        }

        /// <summary>
        /// Runs the base rate handling, then shows "..." when no current price is known and the
        /// formatted Payout otherwise.
        /// </summary>
        protected override void doRate()
        {
            base.doRate();
            if (!this.mCurrentPrice.HasValue)
            {
                this.mPayout.Text = "...";
            }
            else
            {
                this.mPayout.Text = this.Game.Model.FormatCurrency(this.Payout);
            }
        }

        /// <summary>
        /// Loads a position into the row. Returns early on an invalid position or a missing option,
        /// profit or asset; the labels then keep whatever they showed before, but Investment reads
        /// zero.
        /// </summary>
        public void FillFromPosition(AppBinaryPlatformPosition position)
        {
            this.mInvestmentValue = 0;
            if (!position.Validate())
            {
                return;
            }
            // Clears the price before the lookups, so an early return below leaves no price
            // carried over from a previous position.
            this.mCurrentPrice = null;
            AppMainModel m = this.Game.Model;
            string g = position.GameId;
            AppPlatformBinaryOption o;
            AppPlatformAssetData a;
            // The option is looked up by the position's game id and its option id as a string. The
            // asset is looked up only when an option was found.
            o = (AppPlatformBinaryOption)m.GetOptionByOptionId(g,
                             position.optionId.Value.ToString());
            a = o != null ? this.Game.Model.GetAssetById(o.assetId.Value) : null;
            if (o == null || o.profit == null || a == null)
            {
                return;
            }
            this.mLabelAssetName.SetResourceText(a.name);

            AppGraphDataRequest r =
                new AppGraphDataRequest(o.GameId,
                                        a,
                                        o);
            // The streaming graph data for this asset is passed to StartAsset. CurrentAsset is
            // read further down in this method.
            this.StartAsset(this.Game.Model.GraphDataModel.RequestStreamingGraphData(r));

            // These are stored only after the lookups succeed. The sell, rollover, double-up and
            // end-date code all read them.
            this.PlatformPosition = position;
            this.mOption = o;

            this.mPositionId.Text = position.id.Value.ToString();

            // The strike and current rate labels use the asset's tail digits, or 3 when the asset
            // gives none.
            if (a.tailDigits != null)
            {
                this.mStrikeRate.TailDigits = a.tailDigits.Value;
                this.mCurrentRate.TailDigits = a.tailDigits.Value;
            }
            else
            {
                this.mStrikeRate.TailDigits = 3;
                this.mCurrentRate.TailDigits = 3;
            }
            this.mStrikeRate.SetCurrency(position.rate.Value);
            // Only the exact string "put" gets the down arrow. Any other value, including null,
            // gets the up arrow.
            if (position.position == "put")
            {
                this.mCallPut.DrawableName = this.Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_Down.Name;
            }
            else
            {
                this.mCallPut.DrawableName = this.Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_UP.Name;
            }
            this.Alpha = 1;

            // Reads the current rate right away, so the payout can show a value immediately
            // instead of "...".
            this.mCurrentPrice = this.CurrentAsset.CurrentRate;
            this.doRate();

            DateTime d;

            // The start time comes from the position's Unix timestamp, while the expiry comes from
            // the option's endDate. Both use the same split date format.
            d = GameCommon.UnixTimeStampToDateTime(position.dateTimestamp.Value);
            String temp = this.Game.Model.Time.FormatDateTime(d, this.Game.Config.SplitSimpleDateFormat);
            this.mPositionTime.Text = temp;
            temp = this.Game.Model.Time.FormatDateTime(o.endDate.Value, this.Game.Config.SplitSimpleDateFormat);
            this.mExpiryTime.Text = temp;
            // The assignment inside the call both stores the amount for Investment and formats it
            // for display.
            this.mInvestment.Text = this.Game.Model.FormatCurrency(this.mInvestmentValue = position.amount.Value);

            decimal pp;
            // Payout equals amount plus amount times profit percent. For example, amount 100 and
            // profit 80 give 100 + 100 * 0.8 = 180.
            pp = position.amount.Value + position.amount.Value * (o.profit.Value / 100);
            this.mPositionPayout = pp;
            // The doRate call at the end of this method overwrites this text with the base Payout,
            // or with "..." when no price is known.
            this.mPayout.Text = this.Game.Model.FormatCurrency(pp);

            {
                this.Expired = false;
            }

            this.mAssetIcon.DrawableName =
                    this.Game.Model.GetAssetDrawable((int)a.id.Value, 0, "assetIcon");

            // When the row is attached to a list, the list is asked to open this row's collapse
            // area.
            if (this.ParentList != null)
            {
                this.ParentList.SetCollapseOpen(this);
            }

            doRate();
        }

        #endregion

        /// <summary>
        /// Returns the amount stored by the last successful fill, or zero after an invalid or
        /// failed one.
        /// </summary>
        protected override decimal Investment
        {
            get
            {
                return this.mInvestmentValue;
            }
        }

        #region IScrollListCollapseable

        /// <summary>
        /// The explicit interface members forward to the CollapseStart, CollapseEnd and
        /// CollapseData members inherited from the base.
        /// </summary>
        float IScrollListCollapseable.CollapseStart(bool open)
        {
            return CollapseStart(open);
        }

        void IScrollListCollapseable.CollapseEnd(bool open)
        {
            CollapseEnd(open);
        }

        object IScrollListCollapseable.CollapseData
        {
            get
            {
                return CollapseData;
            }
            set
            {
                CollapseData = value;
            }
        }

        #endregion

        #region IPayoutInfo

        /// <summary>
        /// Exposes the base Payout through IPayoutInfo.
        /// </summary>
        decimal IPayoutInfo.Payout
        {
            get
            {
                return this.Payout;
            }
        }

        #endregion
    }
}
