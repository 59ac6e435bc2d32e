using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// The forex game: a position of some contracts on a rule of the asset, closed at its take profit, when its
	/// investment is lost (stop loss), when sold, or at the rule's end.
	/// </summary>
	public class AppForexGame : GameLogicBase
	{
		public AppForexGame(AppMainModel mainModel) : base(mainModel)
		{
		}

		private ForexOptionFilter mOptionFilter;
		private ForexPositionFilter mPositionFilter;

		public override string GameName { get { return PlatformGameNames.Forex; } }

		public override IOptionFilter OptionFilter
		{
			get
			{
				if (Connection == null)
				{
					throw new ArgumentNullException("Game Logic must be registered to a connection before calling the method");
				}
				return mOptionFilter ?? (mOptionFilter = new ForexOptionFilter(Connection));
			}
		}

		public override PositionFilterBase PositionFilter
		{
			get
			{
				if (Connection == null)
				{
					throw new ArgumentNullException("Game Logic must be registered to a connection before calling the method");
				}
				return mPositionFilter ?? (mPositionFilter = new ForexPositionFilter(Connection));
			}
		}

		public override GUIAbstractPlatformContainer CreatePlatformComponent(PrivotiaApplicationBase app, string name)
		{
			return new GUIContainerPlatformForex(app, name);
		}

		/// <summary>
		/// The money amounts of the rules are in dollars; this converts them to the customer's currency.
		/// </summary>
		public decimal GetForexMultiplier()
		{
			if (Connection == null || Connection.Settings == null)
			{
				return 1;
			}
			return SettingsDecimal(Connection.Settings.forexMultipliers, Connection.CurrencyType, 1);
		}

		/// <summary>
		/// A position of the selection taken now, at the asset's rate: it buys half the spread above the rate and sells
		/// half below; its stop loss is where the investment is lost and its take profit where the profit is made.
		/// type is "buy" or "sell".
		/// </summary>
		public AppForexBuySellData GetBuySellData(AppForexSelection selection, decimal rate, string type)
		{
			AppPlatformForexRule rule = selection.Rule;
			decimal pointValue = selection.ContractSize * (rule.forexCoefficient ?? 1);
			decimal direction = type == "sell" ? -1 : 1;
			int digits = rule.tailDigits ?? 5;

			decimal entry = rate + direction * (rule.spread ?? 0) / 2;
			decimal stopLoss = entry - direction * selection.MaxInvestment / pointValue;
			decimal takeProfit = entry + direction * selection.MaxProfit / pointValue;

			// a pip is the last digit but one of the rate
			decimal pip = 1;
			for (int i = 1; i < digits; ++i)
			{
				pip /= 10;
			}

			return new AppForexBuySellData(Math.Round(entry, digits), Math.Round(stopLoss, digits), Math.Round(takeProfit, digits), pointValue * pip);
		}

		// the profit, in percent of the investment, of the selection (the first additional datum)
		public override decimal GetProfit(AppPlatformOptionBase option, object[] additionalData)
		{
			AppForexSelection selection = additionalData != null && additionalData.Length > 0 ? additionalData[0] as AppForexSelection : null;
			if (selection == null || selection.MaxInvestment <= 0)
			{
				return 0;
			}

			return selection.MaxProfit * 100 / selection.MaxInvestment;
		}

		public void StartTakePositionLogic(AppTakePositionData data)
		{
			MainModel.TakePositionModel.StartTakePosition(data, MainModel.App.View.ForexTakePositionDialog, MainModel.App.Controller.ForexTakePositionInput, GameName);
		}

		// the additional data are the selection and the rate the customer saw
		public override void TakePosition(AppTakePositionData data, AppTakePositionConfirmation confirmation)
		{
			AppPlatformForexRule rule = data.Option as AppPlatformForexRule;
			AppForexSelection selection = null;
			object rate = null;
			if (data.AdditionalData != null && data.AdditionalData.Length > 1)
			{
				selection = data.AdditionalData[0] as AppForexSelection;
				rate = data.AdditionalData[1];
			}

			if (rule == null || selection == null || !(rate is decimal))
			{
				data.Errors = "errorOperationFailed";
				confirmation.OnPositionResult(data);
				return;
			}

			TakePositionWith(new ForexTakePositionAction(this, rule, selection, (decimal)rate, data.Direction, Connection), data, confirmation);
		}

		public override IEnumerable<AppPresentableData> PresentableDataFromTakePositionData(AppTakePositionData data)
		{
			AppForexSelection selection = data.AdditionalData != null && data.AdditionalData.Length > 0 ? data.AdditionalData[0] as AppForexSelection : null;
			if (selection == null)
			{
				GameLogger.DebugLog("forex present error");
				yield break;
			}

			yield return new AppPresentableData("investment", MainModel.FormatCurrency(selection.MaxInvestment));

			yield return new AppPresentableData("takeProfit", MainModel.FormatCurrency(selection.MaxProfit));

			yield return new AppPresentableData("contract", selection.ContractSize.ToString());
		}

		public override AppPlatformOptionBase OptionFromPosition(AppPlatformPositionBase position)
		{
			AppPlatfromForexPosition forex = position as AppPlatfromForexPosition;
			if (forex == null)
			{
				return null;
			}
			return OptionFilter.OptionById(forex.ruleId);
		}

		public override AppPlatformAssetData AssetFromOption(AppPlatformOptionBase option)
		{
			AppPlatformForexRule rule = option as AppPlatformForexRule;
			if (rule == null || !rule.assetId.HasValue)
			{
				return null;
			}
			return MainModel.GetAssetById(rule.assetId.Value);
		}

		// what the position is worth at the rate: its investment and its profit or loss
		private decimal PositionValue(AppPlatfromForexPosition position, AppPlatformForexRule rule, decimal rate)
		{
			decimal direction = position.direction == "call" ? 1 : -1;
			return position.investment.Value + direction * (rate - position.rate.Value) * position.contract.Value * (rule.forexCoefficient ?? 1);
		}

		public override decimal GetEstimatedProfit(AppPlatformPositionBase position, decimal rate)
		{
			AppPlatfromForexPosition forex = position as AppPlatfromForexPosition;
			AppPlatformForexRule rule = OptionFromPosition(position) as AppPlatformForexRule;
			if (forex == null || rule == null || !forex.IsValid())
			{
				return 0;
			}

			return Math.Max(0, PositionValue(forex, rule, rate));
		}

		/// <summary>
		/// Closes the position at the current rate.
		/// </summary>
		public override void SellPosition(AppPlatformPositionBase position, decimal currentRate)
		{
			AppPlatfromForexPosition forex = position as AppPlatfromForexPosition;
			AppPlatformForexRule rule = OptionFromPosition(position) as AppPlatformForexRule;
			if (forex == null || rule == null || !forex.IsValid())
			{
				return;
			}

			AppPlatformSellRequest request = new AppPlatformSellRequest(rule, position, null);
			request.AdditionalData = new object[] { currentRate, Math.Max(0, PositionValue(forex, rule, currentRate)) };

			Connection.TakeAction(new ForexSellPositionAction(this, request, SellResult, Connection));
		}

		private void SellResult(AppPlatformSellRequest request)
		{
			if (request.Error != null)
			{
				MainModel.ShowNotification("error", request.Error);
			}
			else
			{
				MainModel.ShowNotification("ok", "positionSold");
			}
		}

		public override string GetStreamerRequestString(AppGraphDataRequest request)
		{
			if (request.Data == null)
			{
				return null;
			}

			return string.Format("forex_{0}", request.Data.id.Value);
		}

		// forex rules have no graph of their own: the asset's candles, by the minute for a line
		public override string FormatGraphRequest(string toForamt, string baseUrl, AppGraphDataRequest request)
		{
			return FormatCandleRequest(baseUrl, request, request.RequestType == "Candle" ? request.RequestParams : "m");
		}

		protected override IEnumerable<AppExpiredPositionBase> FilterExpired(ExpiredPositionsEventsArgs args)
		{
			if (args.Error != null || args.Result == null || args.Result.data == null || args.Result.data.expiredForexPosition == null)
			{
				yield break;
			}

			foreach (AppExpiredForexPosition pos in args.Result.data.expiredForexPosition)
			{
				if (pos == null || !pos.IsValid())
				{
					continue;
				}

				pos.GameId = GameName;
				pos.ExpiredOption.GameId = GameName;
				yield return pos;
			}
		}
	}
}
