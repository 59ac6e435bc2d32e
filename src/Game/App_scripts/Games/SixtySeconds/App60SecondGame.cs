using System;
using System.Collections.Generic;
using System.Globalization;

namespace AssemblyCSharp
{
	/// <summary>
	/// The 60 seconds game: a position on a rule of the asset, for one of the offered lengths (in seconds),
	/// its result asked from the platform once it ends.
	/// </summary>
	public class App60SecondGame : GameLogicBase, ISellable
	{
		public App60SecondGame(AppMainModel mainModel) : base(mainModel)
		{
		}

		string [] mDataEvent = { typeof(AppPlatformSettings).FullName , typeof(AppPlatformCustomerData).FullName};

		private SixtySecOptionFilter mOptionFilter;
		private SixtySecPositionFilter mPositionFilter;

		// the results the platform gave, and when to ask again about a position still open
		private Dictionary<string, string> mStatuses = new Dictionary<string, string>();
		private Dictionary<string, DateTime> mNextQuery = new Dictionary<string, DateTime>();

		private const string Validating = "Validating";

		/// <summary>
		/// The settings or the customer changed: the amounts offered may have changed.
		/// </summary>
		public event EventHandler GameDataRefresh;

		/// <summary>
		/// A position ended: the argument is what it paid.
		/// </summary>
		public event EventHandler<SimpleEventArgs> OnPositionStatus;

		public override string GameName { get { return PlatformGameNames.SixtySeconds; } }

		public override IOptionFilter OptionFilter
		{
			get
			{
				if (Connection == null)
				{
					throw new ArgumentNullException("Game Logic must be registered to a connection before calling the method");
				}
				return mOptionFilter ?? (mOptionFilter = new SixtySecOptionFilter(Connection));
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
				return mPositionFilter ?? (mPositionFilter = new SixtySecPositionFilter(this, Connection));
			}
		}

		public override GUIAbstractPlatformContainer CreatePlatformComponent(PrivotiaApplicationBase app, string name)
		{
			return new GUI60SecondPlatformContainer(app, name, this);
		}

		public override void SetConnection(IPlatformConnection connection)
		{
			base.SetConnection(connection);
			connection.AddAnyEvent(mDataEvent, RaiseGameDataRefresh);
		}

		private void RaiseGameDataRefresh()
		{
			if (GameDataRefresh != null)
			{
				GameDataRefresh(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The amounts of the rules are in dollars; this converts them to the customer's currency.
		/// </summary>
		public decimal CurrencyMultiplier
		{
			get
			{
				if (Connection == null || Connection.Settings == null)
				{
					return 1;
				}
				return SettingsDecimal(Connection.Settings.sixtySecondCurrencyMultipliers, Connection.CurrencyType, 1);
			}
		}

		public void StartTakePositionLogic(AppTakePositionData data)
		{
			MainModel.TakePositionModel.StartTakePosition(data, MainModel.App.View.SimpleTakePositionDialog, MainModel.App.Controller.SimpleTakePositionInput, GameName);
		}

		public override void TakePosition(AppTakePositionData data, AppTakePositionConfirmation confirmation)
		{
			SixtySecondsTakePositionAction action = new SixtySecondsTakePositionAction(this, data.Option as AppPlatfrom60SecRule, data.Amount, data.Direction, Expiry(data.AdditionalData), Connection);
			TakePositionWith(action, data, confirmation);
		}

		// the length of the position, in seconds, is the first additional datum
		private static int Expiry(object[] additionalData)
		{
			if (additionalData == null || additionalData.Length == 0 || !(additionalData[0] is int))
			{
				return -1;
			}
			return (int)additionalData[0];
		}

		// the settings scale the rule's profit and loss per length
		private decimal ExpiryMultiplier(bool profit, int expiry)
		{
			if (expiry <= 0 || Connection == null || Connection.Settings == null)
			{
				return 1;
			}
			AppPlatformSettings settings = Connection.Settings;
			return SettingsDecimal(profit ? settings.sixtySecondsProfitMultipliers : settings.sixtySecondsLossMultipliers, expiry.ToString(CultureInfo.InvariantCulture), 1);
		}

		public override decimal GetProfit(AppPlatformOptionBase option, object[] additionalData)
		{
			AppPlatfrom60SecRule rule = option as AppPlatfrom60SecRule;
			if (rule == null || !rule.profit.HasValue)
			{
				return 0;
			}

			return rule.profit.Value * ExpiryMultiplier(true, Expiry(additionalData));
		}

		public override decimal GetLoss(AppPlatformOptionBase option, object[] additionalData)
		{
			AppPlatfrom60SecRule rule = option as AppPlatfrom60SecRule;
			if (rule == null || !rule.loss.HasValue)
			{
				return 100;
			}

			return rule.loss.Value * ExpiryMultiplier(false, Expiry(additionalData));
		}

		public decimal GetProfitForAmount(AppPlatfrom60SecRule rule, decimal amount, int optionLength)
		{
			return GetProfitForAmount(rule, amount, new object[] { optionLength });
		}

		public override AppPlatformOptionBase OptionFromPosition(AppPlatformPositionBase position)
		{
			App60SecPlatformPosition sixtySec = position as App60SecPlatformPosition;
			if (sixtySec == null || !sixtySec.ruleId.HasValue)
			{
				return null;
			}
			return OptionFilter.OptionById(sixtySec.ruleId.Value.ToString());
		}

		public override AppPlatformAssetData AssetFromOption(AppPlatformOptionBase option)
		{
			AppPlatfrom60SecRule rule = option as AppPlatfrom60SecRule;
			if (rule == null || !rule.assetId.HasValue)
			{
				return null;
			}
			return MainModel.GetAssetById(rule.assetId.Value);
		}

		public override string GetPositionStatus(AppPlatformPositionBase position, decimal currentRate)
		{
			App60SecPlatformPosition sixtySec = (App60SecPlatformPosition)position;
			return MainModel.AppPutCallModel.GetPositionStatus(sixtySec.position, sixtySec.positionRate.Value, currentRate);
		}

		public override decimal GetEstimatedProfit(AppPlatformPositionBase position, decimal rate)
		{
			App60SecPlatformPosition sixtySec = position as App60SecPlatformPosition;
			if (sixtySec == null || !sixtySec.IsValid())
			{
				return 0;
			}

			return Payout(sixtySec, GetPositionStatus(position, rate));
		}

		// what the position pays for a status: win (won), loose (lost), draw (tie)
		private decimal Payout(App60SecPlatformPosition position, string status)
		{
			if (status == "win" || status == "won")
			{
				return position.payout.Value;
			}

			if (status == "loose" || status == "lost")
			{
				return position.amount.Value * (1 - position.loss.Value / 100);
			}

			if (status == "draw" || status == "tie")
			{
				return position.amount.Value;
			}

			return 0;
		}

		/// <summary>
		/// The status of a position that reached its end: "Validating" until the platform settles it, then its result
		/// ("won", "lost", "tie", ...). Asks the platform at most once a second.
		/// </summary>
		public string QueryPosition(App60SecPlatformPosition position)
		{
			string id = position.PositionIdString;
			if (id == null)
			{
				return Validating;
			}

			string status;
			if (mStatuses.TryGetValue(id, out status))
			{
				return status;
			}

			DateTime now = DateTime.UtcNow;
			DateTime next;
			if (!mNextQuery.TryGetValue(id, out next) || now >= next)
			{
				mNextQuery[id] = now + TimeSpan.FromSeconds(1);
				Connection.QueryPositionStatus(GameName, id, (positionId, result) => PositionStatusArrived(position, positionId, result));
			}

			return Validating;
		}

		private void PositionStatusArrived(App60SecPlatformPosition position, string positionId, string status)
		{
			if (status == null || status == "open" || mStatuses.ContainsKey(positionId))
			{
				return;
			}

			mStatuses[positionId] = status;
			mNextQuery.Remove(positionId);

			if (OnPositionStatus != null && position.IsValid())
			{
				OnPositionStatus(this, new SimpleEventArgs(Payout(position, status).ToString(CultureInfo.InvariantCulture)));
			}
		}

		public override IEnumerable<AppPresentableData> PresentableDataFromTakePositionData(AppTakePositionData data)
		{
			AppPlatfrom60SecRule rule = data.Option as AppPlatfrom60SecRule;
			if (rule == null)
			{
				GameLogger.DebugLog("60 seconds present error");
				yield break;
			}

			yield return new AppPresentableData("investment", MainModel.FormatCurrency(data.Amount));

			yield return new AppPresentableData("payout", MainModel.FormatCurrency(GetProfitForAmount(rule, data.Amount, data.AdditionalData)));

			yield return new AppPresentableData("sixtySecondsExpiry", Expiry(data.AdditionalData).ToString());
		}

		// the rule's own price stream
		public override string GetStreamerRequestString(AppGraphDataRequest request)
		{
			AppPlatfrom60SecRule rule = request.Option as AppPlatfrom60SecRule;
			if (request.Data == null || rule == null)
			{
				return base.GetStreamerRequestString(request);
			}

			return string.Format("asset_{0}_{1}_{2}", request.Data.id.Value, rule.id.Value, Connection.LabelName);
		}

		// the rule's graph is its platform option's
		public override string FormatGraphRequest(string toForamt, string baseUrl, AppGraphDataRequest request)
		{
			AppPlatfrom60SecRule rule = request.Option as AppPlatfrom60SecRule;
			if (request.RequestType == "Candle" || rule == null)
			{
				return base.FormatGraphRequest(toForamt, baseUrl, request);
			}

			long? optionId = mOptionFilter != null ? mOptionFilter.OptionIdOfRule(rule.id.Value) : null;
			if (!optionId.HasValue)
			{
				return string.Empty;
			}

			return string.Format(toForamt, baseUrl, GameName, request.RequestTime, optionId.Value.ToString());
		}

		protected override IEnumerable<AppExpiredPositionBase> FilterExpired(ExpiredPositionsEventsArgs args)
		{
			if (args.Error != null || args.Result == null || args.Result.data == null || args.Result.data.expiredSixtySeconds == null)
			{
				yield break;
			}

			foreach (AppExpiredBinaryPosition pos in args.Result.data.expiredSixtySeconds)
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

		public override bool AbuseCancel
		{
			get
			{
				if (Connection == null || Connection.CustomerData == null)
				{
					return false;
				}

				AppPlatfromCustomerSpecificData customerData = Connection.CustomerData.GetSpeicificData();
				if (customerData == null || customerData.abuseCancel == null || !customerData.abuseCancel.sixtySeconds.HasValue)
				{
					return false;
				}

				return customerData.abuseCancel.sixtySeconds.Value;
			}
		}
	}

	/// <summary>
	/// The 60 seconds amounts are a fixed list (the customer's own, or the rule's), in the customer's currency.
	/// </summary>
	public class SixtySecMoneyPolicy : IGameMoneyChangePolicy
	{
		public event Action RefreshRequired;
		public event Action Changed;

		private AppMainModel mMainModel;
		private decimal[] mAmounts;
		private int mIndex;
		private string mFormat = GameCommon.TailDigitsToFormatOmit(2);

		public SixtySecMoneyPolicy(AppMainModel mainModel, AppPlatfrom60SecRule rule, App60SecondGame game, decimal current)
		{
			mMainModel = mainModel;

			AppPlatfromCustomerSpecificData customer = mainModel.CustomerSpecificData;
			if (customer != null && customer.settings != null && !string.IsNullOrEmpty(customer.settings.sixtySecondsRange))
			{
				mAmounts = (decimal[])customer.settings.GetOverrideAmounts(game, game.CurrencyMultiplier).Clone();
			}
			else
			{
				mAmounts = (decimal[])rule.GetAmounts(game).Clone();
			}

			Array.Sort(mAmounts);
			mIndex = Nearest(current);
		}

		// the listed amount nearest to the value
		private int Nearest(decimal value)
		{
			int best = 0;
			for (int i = 1; i < mAmounts.Length; ++i)
			{
				if (Math.Abs(mAmounts[i] - value) < Math.Abs(mAmounts[best] - value))
				{
					best = i;
				}
			}
			return best;
		}

		private decimal Select(int index)
		{
			if (mAmounts.Length == 0)
			{
				return 0;
			}

			index = Math.Max(0, Math.Min(index, mAmounts.Length - 1));
			if (index != mIndex)
			{
				mIndex = index;
				if (Changed != null)
				{
					Changed();
				}
			}
			return mAmounts[mIndex];
		}

		public decimal Add()
		{
			return Select(mIndex + 1);
		}

		public decimal Decrease()
		{
			return Select(mIndex - 1);
		}

		public decimal GetValue()
		{
			return mAmounts.Length == 0 ? 0 : mAmounts[mIndex];
		}

		public decimal Input(decimal input)
		{
			return Select(Nearest(input));
		}

		public bool TryParseString(string value, out decimal res)
		{
			if (value.StartsWith(mMainModel.Connection.CurrencySign))
			{
				value = value.Substring(mMainModel.Connection.CurrencySign.Length);
			}

			if (value.Length == 0)
			{
				res = 0;
				return true;
			}

			return decimal.TryParse(value, out res);
		}

		public string ValueToString(decimal value)
		{
			return mMainModel.Connection.CurrencySign + string.Format(mFormat, value);
		}
	}
}
