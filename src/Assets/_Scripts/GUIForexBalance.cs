/*
 * Builds a forex panel with an "Add Balance" caption, two tab buttons, an approve button, an
 * amount input and a rate field, each added as a child of the layout panel. The stop-loss tab
 * starts toggled on and the take-profit tab off, and SetStopLoss puts the tabs back into that
 * state. The forex game model is read once in the constructor. FillFromPosition stores a position
 * and, when the model maps it to a forex rule, builds a stop-loss policy using the game's forex
 * multiplier.
 */
using UnityEngine;

using AssemblyCSharp;

/** @brief Panel for adding stop loss or take profit to a forex position. */
public class GUIForexBalance : GUILayoutPanel
{
    private GUILabel mAddBalance;
    private GUIButton mStopLoss;
    private GUIButton mTakeProfit;
    private GUICurrencyInput_Policy mAmountInput;
    private GUIForexRateField mRateField;
    private GUIButton mApprove;
	
	
	private AppPlatfromForexPosition mPosition;
	private AppForexStopLossPolicy mStopLossPolicy;
	private AppForexTakeProfitPolicy mTakeProfitPolicy;
	private AppForexGame mGame;
	
	
    public GUIForexBalance(PrivotiaApplicationBase app, string name)
        : base(app,name,AppLayoutNames.Unity_Forex_Balance)
    {
        AddChild(mAddBalance = new GUILabel(app, name, string.Empty, app.Resources.ForexAddBalanceCaptionFont));
        mAddBalance.SetResourceText("(t)Add Balance");

        AddChild(mStopLoss = new GUIButton(app, AppLayoutNames.Unity_Multiselect_Tab, null, app.Resources.SpriteSheetCommon.Unity_Multiselect_Top_Bg.Name));
        AddChild(mTakeProfit = new GUIButton(app, AppLayoutNames.Unity_Multiselect_Tab, null, app.Resources.SpriteSheetCommon.Unity_Multiselect_Top_Bg.Name));
        // Take profit is toggled off before stop loss is toggled on, which leaves stop loss as the
        // tab selected at start.
        mTakeProfit.Toogle(false);
        mStopLoss.Toogle(true);

        mStopLoss.SetTextLayout(AppLayoutNames.Unity_Multiselect_Tab, AppLayoutNames.Unity_Label_Data);
        mStopLoss.SetTextResources(app.Resources.ForexAddBalanceTabFont, TextAnchor.MiddleCenter, "(t)Stop Loss");

        mTakeProfit.SetTextLayout(AppLayoutNames.Unity_Multiselect_Tab, AppLayoutNames.Unity_Label_Data);
        mTakeProfit.SetTextResources(app.Resources.ForexAddBalanceTabFont, TextAnchor.MiddleCenter, "(t)Take Profit");
       
        AddChild(mApprove = new GUIButton(app, AppLayoutNames.Unity_Button_Approve, app.Resources.SpriteSheetCommon.Unity_Btm_BTN_Deposit.Name));

        AddChild(mAmountInput = new GUICurrencyInput_Policy(AppLayoutNames.Unity_ChangeAmount, app));
        AddChild(mRateField = new GUIForexRateField(app, AppLayoutNames.Unity_ChangeRate));

		// The `as` cast gives null when the model is not an AppForexGame. FillFromPosition depends
		// on this field to get the forex multiplier.
		mGame = Game.Model.ForexGameModel as AppForexGame;
    }

    private void FillFromPosition(AppPlatfromForexPosition position)
    {
        mPosition = position;

		// If the option for the position is not an AppPlatformForexRule, the cast gives null. The
		// method then returns with the position stored but no stop-loss policy built.
		var loss = Game.Model.ForexGameModel.OptionFromPosition(position) as AppPlatformForexRule;
	
		if(loss == null) 
			return;
			
		mStopLossPolicy = new AppForexStopLossPolicy(Game.Model,loss,mGame.GetForexMultiplier(),0);
	}

    public void SetStopLoss()
    {
       mStopLoss.Toogle(true);
       mTakeProfit.Toogle(false);
    }
}
