/*
 * Shows one long-term binary-option position as a list row with a collapsible detail area. The
 * constructor builds the labels, images and buttons. FillFromPosition looks up the position's
 * option and asset, starts a streaming rate feed for them, and writes the strike, direction arrow,
 * dates, investment and payout. doRate refreshes the payout text with the rate, and DoButtons
 * enables Sell and Double Up only when the long-term game model allows them at the current rate.
 * The inner-procedure overrides pass that rate to the model, and the explicit interface members
 * forward to base-class members.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
public class GUILongTermListItem : GUIStreamingListItemBase, System.IDisposable, IGUIClickable, IScrollListCollapseable, IPayoutInfo
{
    private GUILabel mPositionId;
    private GUIImage mAssetIcon;
    private GUIRateLabel mStrikeRate;
    private GUILabel  mLabelAssetName;
    private GUIImage mCallPut;
    private GUILabel mPositionTime;
    private GUILabel mExpiryTime;
    private GUILabel mInvestment;
    private GUILabel mPayout;
    private GUIButton mDoubleUp;
    private GUIButton mAll;
    /// <summary>
    /// Amount of the shown position. It is reset to zero at the start of every fill and set only
    /// when a fill reaches the investment step; the Investment override returns it.
    /// </summary>
    private decimal mInvestmentValue;

    public GUILongTermListItem(PrivotiaApplicationBase app) : base(app, String.Empty, AppLayoutNames.Unity_Layout_Binary_Positon, app.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name, true, false, app.Model.LongTermGameModel)
    {
        // Gives the base class this row as its collapseable target.
        mCollapseableThis = this;
        DefaultMatcher = new GameProportionalStrechLayoutMatcher();

        GameFontInfo font = app.Resources.LongTermListItemFont;
        // A "Fill" button is added first, but mAll is later reassigned to the whole-row button, so
        // only that later button gets the selection handler.
        AddChild(mAll = new GUIButton(app, "Fill"));
        mAll.TapOnly = true;
        AddChild(mPositionId = new GUILabel(app, AppLayoutNames.Unity_Label_Position, "", font));
        mPositionId.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        AddChild(mAssetIcon = new GUIImage(app, AppLayoutNames.Unity_Layout_Binary_Positon_Asset));
        AddChild(mStrikeRate = new GUIRateLabel(app, AppLayoutNames.Unity_Label_Strike_Rate, "", font, font.Size));
        mStrikeRate.OverrideMatcher = new GameStretchMatcher();  // show wider numbers in Long Term
        AddChild(mCurrentRate = new GUIRateLabel(app, AppLayoutNames.Unity_Label_Current_Rate, "", font, font.Size));
        mCurrentRate.OverrideMatcher = new GameStretchMatcher();
        mCurrentRate.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        AddChild(mLabelAssetName = new GUILabel(app, AppLayoutNames.Unity_Label_Call_Put, "", font));
        mLabelAssetName.Alignment = TextAnchor.MiddleCenter;
        mLabelAssetName.TextClip = true;
        mLabelAssetName.Truncate = true;
        mLabelAssetName.TruncateAmount = 8;
        AddChild(mCallPut = new GUIImage(app, AppLayoutNames.Unity_Layout_Binary_Positon_Arrow));

        AddChild(mPositionTime = new GUILabel(app, AppLayoutNames.Unity_Label_Start_Date, "", font)); // LTRB editable
        mPositionTime.Alignment = TextAnchor.MiddleCenter;
        AddChild(mExpiryTime = new GUILabel(app, AppLayoutNames.Unity_Label_Expiry_Date, "", font)); // LTRB editable
        mExpiryTime.Alignment = TextAnchor.MiddleCenter;
        AddChild(mInvestment = new GUILabel(app, AppLayoutNames.Unity_Label_Investment, "", font));

        mInvestment.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        AddChild(mPayout = new GUILabel(app, AppLayoutNames.Unity_Label_Payout, "", font));
        mPayout.Alignment = TextAnchor.MiddleCenter; // LTRB editable
        AddChild(mDoubleUp = new GUIButton(app, AppLayoutNames.Unity_Layout_Positon_Double, app.Resources.SpriteSheetCommon.Unity_Layout_Positon_Double.Name));
        AddChild(mSell = new GUIButton(app, AppLayoutNames.Unity_Layout_Positon_Sell, app.Resources.SpriteSheetCommon.Unity_Layout_Positon_Sell.Name));

        // This button covers the whole row. It replaces the earlier mAll reference and is the one
        // wired to selected below.
        AddChild (mAll = new GUIButton (app, AppLayoutNames. Unity_Layout_Binary_Positon_Chart)); // whole item
        mAll.TapOnly = true; // Or drag will trigger tap (due to piss-poor HTML emulation)

        mAll.OnClick += selected;  // selected in GUIListItemBase
        // A long-term row has only Sell and Double Up; there is no rollover button to wire.
        mSell.OnClick += SellClick;
        mDoubleUp.OnClick += DoubleUp;
    }
    protected override bool IsOptionEndDate()
    {
        // True once the current UTC time is past the option's end timestamp. mOption comes from
        // FillFromPosition. A null mOption throws, and so does a null endDateTimestamp, through
        // .Value.
        return (Game.Model.Time.UtcNow > GameCommon.UnixTimeStampToDateTime(((AppPlatformBinaryOption)mOption).endDateTimestamp.Value));
    }
    /// <summary>
    /// Alpha and Enabled change together, so a faded button is never clickable. Callers pass 1 with
    /// true, or 0.3 with false.
    /// </summary>
    private void SetButtonAlpha(GUIButton a, float alpha, bool enabled)
    {
        a.Alpha = alpha;
        a.Enabled = enabled;
    }
    private void DisableAll()
    {
        SetButtonAlpha(mDoubleUp, .3f, false);
        SetButtonAlpha(mSell, .3f, false);
    }
    public override void DoButtons()
    {
        // With no streaming asset, or no current rate, neither action can be checked, so both stay
        // dimmed and disabled.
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
        AppLongTermGame ltg = Game.Model.LongTermGameModel;
        // The model decides each action separately at the same rate, so Sell can be enabled while
        // Double Up is not.
        if (ltg.CanSell(PlatformPosition, cp.Value))
        {
            SetButtonAlpha(mSell, 1, true);
        }
        else
        {
            SetButtonAlpha(mSell, .3f, false);
        }
        if (ltg.CanDoubleUp(PlatformPosition, cp.Value))
        {
            SetButtonAlpha(mDoubleUp, 1f, true);
        }
        else
        {
            SetButtonAlpha(mDoubleUp, .3f, false);
        }
    }

    // Derived classes do their thing
    protected override void DoubleupInnerProcedure(decimal? rate)
    {
        // rate.Value throws if the rate is null, so a known rate must be supplied.
        Game.Model.LongTermGameModel.StartDoubleUp(PlatformPosition, rate.Value);
    }

    // Derived classes do their thing
    protected override void RolloverInnerProcedure(decimal? rate)
    {
        // do nothing for long term
    }

    // Derived classes do their thing
    protected override void SellPositionInnerProcedure(decimal? rate)
    {
        Game.Model.LongTermGameModel.SellPosition(PlatformPosition, rate.Value);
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
        // at zero and not at the previous position's amount.
        mInvestmentValue = 0;
        if (!position.Validate())
        {
            return;
        }
        // Cleared so that doRate shows "..." until the rate of the new asset is read below.
        mCurrentPrice = null;
        AppPlatformBinaryOption option = (AppPlatformBinaryOption)Game.Model.GetOptionByOptionId(position.GameId, position.optionId.Value.ToString());
        AppPlatformAssetData asset = option == null ? null : Game.Model.GetAssetById(option.assetId.Value);
        // A missing option, profit percentage or asset stops the fill here. This happens before
        // StartAsset, PlatformPosition and mOption change, so they still refer to any earlier
        // position.
        if(option == null || !option.profit.HasValue || asset == null)
        {
            return;
        }
        mLabelAssetName.SetResourceText(asset.name);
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
        // Only the exact string "put" shows the down arrow; "call" or any other value, null
        // included, shows the up arrow.
        if (position.position == "put")
        {
            mCallPut.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_Down.Name;
        }
        else
        {
            mCallPut.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_UP.Name;
        }
        Alpha = 1;

        // Reads the rate from the asset started above. It may still be null, in which case doRate
        // shows "...".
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
        // 100 with profit 80 gives 100 + 100 × (80 / 100) = 180.
        decimal current = position.amount.Value + (position.amount.Value * (option.profit.Value / 100));
        mPositionPayout = current;

        mPayout.Text = Game.Model.FormatCurrency(current);
        mAssetIcon.DrawableName = Game.Model.GetAssetDrawable((int)asset.id.Value, 0, "assetIcon");
        Expired = false;
        if (ParentList != null)
        {
            // Asks the parent list to set this row's collapse state; this is skipped while the row
            // has no parent list.
            ParentList.SetCollapseOpen(this);
        }
        // Repeats the refresh now that mInvestmentValue and mPositionPayout are set. It overwrites
        // the payout text written above with "..." or the formatted Payout value.
        doRate();
    }
    protected override decimal Investment {
        get {
            return mInvestmentValue; // long term only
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
