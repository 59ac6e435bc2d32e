/*
 * Forex trade panel header: it shows a leverage selector plus max-profit and max-investment
 * currency inputs for the current forex rule, and raises OnSelectionChanged with an
 * AppForexSelection whenever any of them changes. Initialize must run first, to bind the forex
 * game model and listen for currency changes. SetAsset or SetRule then picks the rule, and
 * UpdatePolicies rebuilds the stop-loss and take-profit policies that the two inputs are given.
 * Without a valid rule and an exit-rate step setting, the controls are hidden and subscribers
 * receive null.
 */
using System;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIForexTopContainer : GUIAbstractPlatformTopView, IMVCItem
	{
		AppForexGame mGame;

		/// <summary>
		/// The inputs receive these links' Proxy objects once, in the constructor; UpdatePolicies
		/// only replaces LinkedObject, so the inputs are never reassigned.
		/// </summary>
		GameObjectLink<IGameMoneyChangePolicy> mInvestmentPolicy = new GameObjectLink<IGameMoneyChangePolicy> ();
		GameObjectLink<IGameMoneyChangePolicy> mProfitPolicy = new GameObjectLink<IGameMoneyChangePolicy> ();

		AppPlatformForexRule mRule;
		public event Action<AppForexSelection> OnSelectionChanged;

		public GUIForexLeverageSelect Leverage { get; private set; }
		public GUICurrencyInput_Policy MaxProfit{ get; private set; }
		public GUICurrencyInput_Policy MaxInvestment{ get; private set; }

		/// <summary>
		/// While true, InvokeSelectionChanged returns without raising, so UpdatePolicies can
		/// replace both policies and raise just once at the end.
		/// </summary>
		bool mSuspendSelection;

		public GUIForexTopContainer (PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Forex_Container_Top, app.Resources.SpriteSheetCommon.Unity_Black_bg.Name)
		{
			AddChild(Leverage = new GUIForexLeverageSelect(app, AppLayoutNames.Unity_Combo_Forex));

			AddChild (MaxProfit = new GUICurrencyInput_Policy (AppLayoutNames.Unity_Currency_Input_Profit, AppLayoutNames.Unity_Layout_Currency_Input, app));
			AddChild (MaxInvestment = new GUICurrencyInput_Policy (AppLayoutNames.Unity_Currency_Input_Investment, AppLayoutNames.Unity_Layout_Currency_Input, app));

			MaxProfit.Policy = mProfitPolicy.Proxy;
			MaxInvestment.Policy = mInvestmentPolicy.Proxy;

			Leverage.LeverageMultiSelect.OnItemSelected += (object sender, MultiSelectItemSelectedEventArgs e) => {
				InvokeSelectionChanged();
			};
			
			MaxProfit.ValueChanged += (object sender, EventArgs e) => {
				InvokeSelectionChanged();
			};
			
			MaxInvestment.ValueChanged += (object sender, EventArgs e) => {
				InvokeSelectionChanged();
			};
			
		}

		private void SetItemsVisibilty (bool visible)
		{
			Leverage.Visible = visible;
			MaxProfit.Visible = visible;
			MaxInvestment.Visible = visible;
		}

		private void UpdatePolicies ()
		{
			var settings = Game.Model.Connection.Settings;
			
			// Clearing mRule here makes the following InvokeSelectionChanged hand subscribers a
			// null selection.
			if (mRule == null || !mRule.IsValid () || settings == null || !settings.forexExitRatesStepPercantage.HasValue) {
				mRule = null;
				SetItemsVisibilty (false);
				InvokeSelectionChanged ();
				return;
			}

			SetItemsVisibilty (true);

			mSuspendSelection = true;

			var stopLossPolicy = new AppForexStopLossPolicy (Game.Model, mRule, mGame.GetForexMultiplier (), new decimal (-1, -1, -1, true, 0));
			mInvestmentPolicy.LinkedObject = stopLossPolicy;
		
			GameLogger.ErrorLog (settings.forexExitRatesStepPercantage.Value);
			decimal step = settings.forexExitRatesStepPercantage.Value;

			
			// A zero step from settings is replaced by 1 before it reaches the take-profit policy.
			if (step == 0) {
				step = 1;
			}

			// The take-profit policy takes the stop-loss policy built above, so it has to be
			// created second.
			mProfitPolicy.LinkedObject = new AppForexTakeProfitPolicy (Game.Model, mRule, stopLossPolicy, step);

			mSuspendSelection = false;

			InvokeSelectionChanged ();
		}

		public void Initialize ()
		{
			mGame = Game.Model.ForexGameModel;
			Game.Model.Connection.CurrencyChanged += (object sender, EventArgs e) => {
				UpdatePolicies();
			};
		}

		public void SetRule (AppPlatformForexRule rule)
		{
			mRule = rule;
			Leverage.SetRule (rule);
			UpdatePolicies ();
		}

		private void InvokeSelectionChanged ()
		{
			if (mSuspendSelection) {
				return;	
			}
			
			if (OnSelectionChanged != null) {
				var selectedLeverage = Leverage.LeverageMultiSelect.SelectedItem;

				AppForexSelection selection = null;
				int leverage;
				// A selection is built only when a rule is set and the selected leverage text
				// parses as an int, e.g. "100" gives 100; otherwise subscribers get null.
				if (mRule != null && selectedLeverage != null && int.TryParse (selectedLeverage, out leverage)) {
					selection = new AppForexSelection (mRule, MaxProfit.Value, MaxInvestment.Value, leverage);

					Leverage.SetContracts (selection.ContractSize.ToString ());
				}

				 OnSelectionChanged (selection);
			}
		}

		public void SetAsset (int assetId)
		{
			// Only the first option available for the asset is used; if there is none, or it is
			// not a forex rule, SetRule receives null and the controls hide.
			AppPlatformOptionBase option = mGame.OptionFilter.AssetAvailableOptions (assetId).FirstOrDefault ();
			var rule = option as AppPlatformForexRule;
			SetRule (rule);
		}
	}
}
