/*
 * Shows one expired rate as a row with asset icon, name, end rate, expiry date and a chart tap
 * area. FillFromExpiredRate looks up the asset, fills the labels and enables the chart tap only
 * within a time window after expiry. It then asks the parent list to open the row's collapse area.
 * The collapse interface is implemented with a zero start value and an empty end step.
 */
#pragma warning disable 1029

using System;

using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIExpiredRateListItem :
        GUIDataListItemBase,
        IScrollListCollapseable
    {
        private GUIImage mAssetIcon;

        private GUILabel mLabelAssetName;

        private GUILabel mExpiryTime;

        private GUIRateLabel mStrikeRate;

        private GUIImage mChart;

        private AppExpiredRatesInnerObject mRate;

        /// <summary>
        /// Recomputed on each fill. It controls both the chart alpha and whether the tap button is
        /// enabled.
        /// </summary>
        private bool mExpiryChartAvailable = true;

        #region Init

        /// <summary>
        /// The base gets a closed-line sprite as the normal background and the expendable-line
        /// sprite as the selected one, with flags true and false.
        /// </summary>
        public GUIExpiredRateListItem(PrivotiaApplicationBase app)
            :
            base(app,
            string.Empty,
            AppLayoutNames.Unity_Layout_Expired_Rates,
            app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line_closed.Name,
            app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line.Name,
            true,
            false)
        {
            this.DefaultMatcher = new GameProportionalStrechLayoutMatcher();

            GameFontInfo lf = app.Resources.ExpiredPositionItemFont;

            this.AddChild(
                this.mTap = new GUIButton(app,
                                        AppLayoutNames.Unity_Layout_Binary_Positon_Chart));
            this.mTap.TapOnly = true;

            this.AddChild(
                this.mAssetIcon = new GUIImage(app,
                                        AppLayoutNames.Unity_Layout_Positon_Asset,
                                        null,
                                        true));

            this.AddChild(
                this.mStrikeRate = new GUIRateLabel(app,
                                        AppLayoutNames.Unity_Label_Rate,
                                        string.Empty,
                                        lf,
                                        lf.Size));
            this.mStrikeRate.OverrideMatcher = new GameStretchMatcher();

            this.AddChild(
                this.mLabelAssetName = new GUILabel(app,
                                        AppLayoutNames.Unity_Label_Asset_Name,
                                        string.Empty,
                                        lf));
            this.mLabelAssetName.Truncate = true;
            this.mLabelAssetName.TruncateAmount = 8;
            this.mLabelAssetName.Alignment = TextAnchor.MiddleCenter;
            this.mLabelAssetName.TextClip = true;

            this.AddChild(
                this.mExpiryTime = new GUILabel(app,
                                        AppLayoutNames.Unity_Label_Date,
                                        string.Empty,
                                        lf));
            this.mExpiryTime.Alignment = TextAnchor.MiddleCenter;

            this.AddChild(
                this.mChart = new GUIImage(app,
                                        AppLayoutNames.Unity_Layout_Binary_Positon_Chart,
                                        app.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Detailed.Name));

            // A tap raises OnClickWithArgs through the base selected method, but only while the
            // tap button is enabled.
            this.mTap.OnClick += (this.selected);
        }

        #endregion

        #region Props

        public GUIScrollList ParentList { get; set; }

        #endregion

        #region Inner

        /// <summary>
        /// Uses the position-item sprite for both normal and selected backgrounds and applies it
        /// now, so selection no longer changes how the row looks.
        /// </summary>
        public void DeclareAsMainView()
        {
            this.mBackgroundName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name;
            this.mBackgroundNameSelected = this.mBackgroundName;
            Background.DrawableName = this.mBackgroundName;
        }

        /// <summary>
        /// Fills the row from an expired rate. It returns early on an invalid rate or an unknown
        /// asset. mRate is stored before the asset check, so an unknown asset still replaces it
        /// while the labels stay as they were.
        /// </summary>
        public void FillFromExpiredRate(AppExpiredRatesInnerObject rate)
        {
            if (!rate.IsValid())
            {
                return;
            }
            this.mRate = rate;
			GameLogger.DebugLog("mRate.assetId.Value", mRate.assetId.Value.ToString());
            AppPlatformAssetData asset = this.Game.Model.GetAssetById(mRate.assetId.Value);
            if (asset == null)
            {
                return;
            }
            // The end rate label uses the asset's tail digits, or 3 when the asset gives none.
            if (asset.tailDigits != null)
            {
                this.mStrikeRate.TailDigits = asset.tailDigits.Value;
            }
            else
            {
                this.mStrikeRate.TailDigits = 3;
            }
            this.mStrikeRate.SetCurrency(mRate.endRate.Value);
            this.Alpha = 1;

            {
                String temp = this.Game.Model.Time.FormatDateTime(mRate.endDate.Value, this.Game.Config.SplitSimpleDateFormat);
                this.mExpiryTime.Text = temp;
            }
            if (asset == null)
            {
                return;
            }
            mLabelAssetName.Text = asset.name;

            this.mAssetIcon.DrawableName =
                    this.Game.Model.GetAssetDrawable((int)asset.id.Value, 0, "assetIcon");

            this.mExpiryChartAvailable = true;

            // chart button available
            DateTime expiredDate = mRate.endDate.Value;
            // The chart stays off until 3 minutes after expiry and again after 7 days. For an end
            // time of 10:00, it is off at 10:02, on at 10:05, and off 8 days later. At exactly 3
            // minutes or exactly 7 days, neither comparison is true, so the chart is on.
            if (expiredDate + TimeSpan.FromMinutes(3) > this.Game.Model.Time.UtcNow)
            {
                this.mExpiryChartAvailable = false;
            }
            if (expiredDate + TimeSpan.FromDays(7) < this.Game.Model.Time.UtcNow)
            {
                this.mExpiryChartAvailable = false;
            }
            // An unavailable chart is dimmed to 0.3 and its tap is disabled.
            if (this.mExpiryChartAvailable)
            {
                this.mChart.Alpha = 1;
                this.mTap.Enabled = true;
            }
            else
            {
                this.mChart.Alpha = 0.3F;
                this.mTap.Enabled = false;
            }
            // When the row is attached to a list, the list is asked to open this row's collapse
            // area.
            if (this.ParentList != null)
            {
                this.ParentList.SetCollapseOpen(this);
            }
        }

        #endregion

        #region IScrollListCollapseable

        /// <summary>
        /// The row adds no extra collapse offset, and its end step does nothing.
        /// </summary>
        public float CollapseStart(bool open)
        {
            return 0.0F;
        }

        public void CollapseEnd(bool open)
        {

        }

        /// <summary>
        /// Forwards the interface property to the CollapseData auto-property of the base.
        /// </summary>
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
    }
}
