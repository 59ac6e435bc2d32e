/*
 * Shows one pairs-game position as a collapsible list row. The constructor builds the labels,
 * images and the Sell, Rollover and Double Up buttons. FillFromPosition looks up the option and
 * asset, starts a streaming rate feed, and writes the pair name, strike, dates, investment and
 * payout. It shows the logo of the put or call asset that matches the position's direction.
 * DoButtons asks the pairs game model whether each action is allowed at the current rate. It
 * mirrors every result onto the matching icon button of the collapse item, which is cast to
 * GUIPairsCollapseListItem, and the inner-procedure overrides pass the rate to that model.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
public class GUIPairsListItem : GUIStreamingListItemBase, IGUIClickable, IScrollListCollapseItem, IScrollListCollapseable, IPayoutInfo
{   
    private GUILabel mPositionId;
    private GUILabel mAssetPair;
    private GUIRateLabel mStrikeRate;
    private GUIImage mSelectedAsset;
    private GUILabel mPositionTime, mExpiryTime, mInvestment, mPayout;
    private GUIImage mChart;
    /// <summary>
    /// Amount of the shown position. It is zero after a failed fill and set only when a fill
    /// reaches the investment step; the Investment override returns it.
    /// </summary>
    private decimal mInvestmentValue;


    public GUIPairsListItem(PrivotiaApplicationBase app) : base(app, String.Empty,  AppLayoutNames.Unity_Layout_Pairs_Positon, app.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name, true, false, app.Model.PairsGameModel)
    {
        // Gives the base class this row as its collapseable target.
        mCollapseableThis = this;
        DefaultMatcher = new GameProportionalStrechLayoutMatcher();

        GameFontInfo font = app.Resources.PairsListItemFont;
        AddChild(mPositionId = new GUILabel(app, AppLayoutNames.Unity_Label_Position, "", font));
        mPositionId.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        AddChild (mAssetPair = new GUILabel (app, AppLayoutNames. Unity_Layout_Asset_Name, "", font));
        mAssetPair.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        // Pair names wrap and are truncated with an amount of 15.
        mAssetPair.WordWrap = true;
        mAssetPair.Truncate = true;
        mAssetPair.TruncateAmount = 15;
        AddChild(mStrikeRate = new GUIRateLabel(app, AppLayoutNames.Unity_Label_Strike_Rate, "", font, font.Size));
        mStrikeRate.OverrideMatcher = new GameStretchMatcher();  // pretent size is needed
        AddChild(mCurrentRate = new GUIRateLabel(app, AppLayoutNames.Unity_Label_Current_Rate, "", font, font.Size));
        mCurrentRate.OverrideMatcher = new GameStretchMatcher();  // really needs to be big

        mCurrentRate.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        AddChild(mSelectedAsset = new GUIImage(app, AppLayoutNames.Unity_Label_Asset_Logo));

        AddChild(mPositionTime = new GUILabel(app, AppLayoutNames.Unity_Label_Start_Date, "", font)); // LTRB editable
        mPositionTime.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        AddChild(mExpiryTime = new GUILabel(app, AppLayoutNames.Unity_Label_Expiry_Date, "", font)); // LTRB editable
        mExpiryTime.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        AddChild(mInvestment = new GUILabel(app, AppLayoutNames.Unity_Label_Investment, "", font));
        mInvestment.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        AddChild(mPayout = new GUILabel(app, AppLayoutNames.Unity_Label_Payout, "", font));
        mPayout.Alignment = TextAnchor.MiddleCenter; // LTRB editable

        AddChild(mSell = new GUIButton(app, AppLayoutNames.Unity_Layout_Positon_Sell, app.Resources.SpriteSheetCommon.Unity_Layout_Positon_Sell.Name));
        AddChild(mRollover = new GUIButton(app, AppLayoutNames.Unity_Layout_Positon_RollOver, app.Resources.SpriteSheetCommon.Unity_Layout_Positon_RollOver.Name));
        AddChild(mDoubleUpButton = new GUIButton(app, AppLayoutNames.Unity_Layout_Positon_Double, app.Resources.SpriteSheetCommon.Unity_Layout_Positon_Double.Name));
        AddChild(mChart = new GUIImage(app, AppLayoutNames.Unity_Layout_Binary_Positon_Chart, app.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Detailed.Name));

        // This tap-only button covers the whole row and is the only one wired to selected.
        AddChild(mTap = new GUIButton(app, AppLayoutNames.Unity_Layout_Binary_Positon_Chart)); // whole item
        mTap.TapOnly = true; // Or drag will trigger tap (due to piss-poor HTML emulation)

        mTap.OnClick += selected;  // selected in GUIListItemBase
        mSell.OnClick += SellClick;
        mRollover.OnClick += RolloverClick;
        mDoubleUpButton.OnClick += DoubleUp;
    }
    protected override bool IsOptionEndDate()
    {
        return (Game.Model.Time.UtcNow > GameCommon.UnixTimeStampToDateTime(((AppPlatformBinaryOption)mOption).endDateTimestamp.Value));
    }
    /// <summary>
    /// Sets the row button and the collapse-item icon button together. The alpha goes on the icon
    /// item, but Enabled goes on its inner Button, so both copies fade and stop responding as one.
    /// </summary>
    private void SetButtonAlpha(GUIButton a, GUIIconButtonItem b, float alpha, bool enabled)
    {
        a.Alpha = alpha;
        b.Alpha = alpha;
        a.Enabled = enabled;
        b.Button.Enabled = enabled;
    }
    private void DisableAll()
    {
        // Each cast requires CollapseItem to be a GUIPairsCollapseListItem. Any other type throws
        // InvalidCastException, and a null CollapseItem throws on the property access.
        SetButtonAlpha(mSell, ((GUIPairsCollapseListItem)CollapseItem).Sell, .3f, false);
        SetButtonAlpha(mRollover, ((GUIPairsCollapseListItem)CollapseItem).RollOver, .3f, false);
        SetButtonAlpha(mDoubleUpButton, ((GUIPairsCollapseListItem)CollapseItem).DoubleUp, .3f, false);
    }
    public override void DoButtons()
    {
        // With no streaming asset, or no current rate, all three actions are dimmed and disabled
        // in both places.
        if (CurrentAsset == null)
        {
            DisableAll();
            return;
        }

        decimal? cp = CurrentAsset.CurrentRate;
        if (!cp.HasValue)
        {
            DisableAll();
            return;
        }
        AppPairsGame pairsGame = Game.Model.PairsGameModel;
        // The model decides Sell, Rollover and Double Up separately at the same rate, so any mix
        // of them can be enabled.
        if (pairsGame.CanSell(PlatformPosition, cp.Value))
        {
            SetButtonAlpha(mSell, ((GUIPairsCollapseListItem)CollapseItem).Sell, 1, true);
        }
        else
        {
            SetButtonAlpha(mSell, ((GUIPairsCollapseListItem)CollapseItem).Sell, .3f, false);
        }
        if (pairsGame.CanRollover(PlatformPosition, cp.Value))
        {
            SetButtonAlpha(mRollover, ((GUIPairsCollapseListItem)CollapseItem).RollOver, 1f, true);
        }
        else
        {
            SetButtonAlpha(mRollover, ((GUIPairsCollapseListItem)CollapseItem).RollOver, .3f, false);
        }
        if (pairsGame.CanDoubleUp(PlatformPosition, cp.Value))
        {
            SetButtonAlpha(mDoubleUpButton, ((GUIPairsCollapseListItem)CollapseItem).DoubleUp, 1f, true);
        }
        else
        {
            SetButtonAlpha(mDoubleUpButton, ((GUIPairsCollapseListItem)CollapseItem).DoubleUp, .3f, false);
        }
    }

    // Derived classes do their thing
    protected override void DoubleupInnerProcedure(decimal? rate)
    {
        // rate.Value throws if the rate is null, so a known rate must be supplied. The same holds
        // for the rollover and sell procedures below.
        Game.Model.PairsGameModel.StartDoubleUp(PlatformPosition, rate.Value);
    }

    // Derived classes do their thing
    protected override void RolloverInnerProcedure(decimal? rate)
    {
        Game.Model.PairsGameModel.RollOverPosition(PlatformPosition, rate.Value);
    }

    // Derived classes do their thing
    protected override void SellPositionInnerProcedure(decimal? rate)
    {
        Game.Model.PairsGameModel.SellPosition(PlatformPosition, rate.Value);
    }
    protected override void doRate()
    {
        // After the base refresh, the payout shows "..." while no current price is known,
        // otherwise the formatted Payout value.
        base.doRate();
        if (!mCurrentPrice.HasValue)
        {
            mPayout.Text = "...";
        }
        else
        {
            mPayout.Text = Game.Model.FormatCurrency(Payout);
        }
    }    
    public void FillFromPosition(AppBinaryPlatformPosition position)
    {
        // Reset before validation, so a position that fails validation or lookup leaves Investment
        // at zero.
        mInvestmentValue = 0;
        if (!position.Validate())
        {
            return;
        }
        // Cleared so that doRate shows "..." until the rate of the new asset is read below.
        mCurrentPrice = null;
        AppPlatformBinaryOption option = (AppPlatformBinaryOption)Game.Model.GetOptionByOptionId(position.GameId, position.optionId.Value.ToString());
        AppPlatformAssetData asset = option == null ? null : Game.Model.GetAssetById(option.assetId.Value);

        // A pairs asset must name both its put and call assets, because the logo below uses one of
        // them. Any missing piece stops the fill before the feed and PlatformPosition change.
        if (option == null || !option.profit.HasValue || asset == null || asset.pairsPut == null || asset.pairsCall == null)
        {
            return;
        }
        AppGraphDataRequest mGraphRequest = new AppGraphDataRequest(option.GameId, asset, option);
        StartAsset(Game.Model.GraphDataModel.RequestStreamingGraphData(mGraphRequest));
        // might need this to update status in the database
        PlatformPosition = position;
        mOption = option;
        mPositionId.Text = position.id.Value.ToString();
        // If the asset gives no tailDigits, both rate labels fall back to 3 tail digits.
        if (asset.tailDigits.HasValue)
        {
            mStrikeRate.TailDigits = asset.tailDigits.Value;
            mCurrentRate.TailDigits = asset.tailDigits.Value;
        }
        else
        {
            mStrikeRate.TailDigits = 3;
            mCurrentRate.TailDigits = 3;
        }
        mStrikeRate.SetCurrency(position.rate.Value);
        // Only the exact string "put" selects the pairsPut logo; any other value selects
        // pairsCall.
        if (position.position == "put")
        { // determine which asset we're using
            mSelectedAsset.DrawableName = Game.Model.GetAssetDrawable(asset.pairsPut.Value, 0, "assetIcon");
        }
        else
        {
            mSelectedAsset.DrawableName = Game.Model.GetAssetDrawable(asset.pairsCall.Value, 0, "assetIcon");
        }
        Alpha = 1;
        // Reads the rate from the asset started above. A null rate makes doRate show "...".
        mCurrentPrice = CurrentAsset.CurrentRate;
        doRate();

        DateTime positionTime = GameCommon.UnixTimeStampToDateTime(position.dateTimestamp.Value);
        string assetTime = Game.Model.Time.FormatDateTime(positionTime, Game.Config.SplitSimpleDateFormat);

        mPositionTime.Text = assetTime;

        assetTime = Game.Model.Time.FormatDateTime(option.endDate.Value, Game.Config.SplitSimpleDateFormat);

        mExpiryTime.Text = assetTime;

        // The assignment inside the call stores the amount for Investment and formats it in one
        // step.
        mInvestment.Text = Game.Model.FormatCurrency(mInvestmentValue = position.amount.Value);
        // Fixed payout is the amount plus the amount times the profit percent. For example, amount
        // 50 with profit 70 gives 50 + 50 × 0.7 = 85.
        decimal current = position.amount.Value + (position.amount.Value * (option.profit.Value / 100));
        mPositionPayout = current;
        mPayout.Text = Game.Model.FormatCurrency(current);
        Expired = false;
        mAssetPair.Text = asset.name; // like "EUR/GBP"
        // Asks the parent list to set this row's collapse state; this is skipped while the row has
        // no parent list.
        if (ParentList != null)
        {
            ParentList.SetCollapseOpen(this);
        }
        // Repeats the refresh now that mInvestmentValue and mPositionPayout are set. It overwrites
        // the payout text written above with "..." or the formatted Payout value.
        doRate();
    }
    protected override decimal Investment {
        get {
            return mInvestmentValue; // pairs only
        }
    }

    /// <summary>
    /// These explicit interface members only forward to the base-class collapse methods and
    /// CollapseData. IPayoutInfo.Payout exposes the base Payout.
    /// </summary>
    float IScrollListCollapseable.CollapseStart(bool open) {
        return CollapseStart(open);
    }
    void IScrollListCollapseable.CollapseEnd(bool open) {
        CollapseEnd(open);
    }

    object IScrollListCollapseable.CollapseData { get { return CollapseData; } set { CollapseData = value; } }
    decimal IPayoutInfo.Payout { get { return Payout; } }
}
}
