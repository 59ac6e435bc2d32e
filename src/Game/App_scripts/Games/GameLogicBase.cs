/*
 * Shared base of the game logics. Each subclass supplies its name, filters and platform component,
 * and overrides the position, option, graph and expiry hooks it supports; the defaults here allow
 * no sell, rollover or double up and return empty data. SetConnection has to run before anything
 * that reads Connection. Taking a position and fetching expired positions are asynchronous. The
 * action is stored in a dictionary with whatever waits for it, then sent through the connection;
 * the matching result handler removes the entry and passes the outcome on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace AssemblyCSharp
{
	/// <summary>
	/// Base of every game (binary, long term, pairs, 60 seconds, forex): its options and positions, taking and handling
	/// positions through the connection, its graphs and its expired positions.
	/// </summary>
	public abstract class GameLogicBase
	{
		/// <summary>
		/// Positions sent but not yet answered, keyed by the action object. PositionResult looks
		/// results up here, so results for actions this instance did not send are ignored.
		/// </summary>
		private Dictionary<TakePositionActionBase, TakePositionEntry> mTakenPositions = new Dictionary<TakePositionActionBase, TakePositionEntry>();
		/// <summary>
		/// Expired-position requests in flight, keyed by their action, each with the caller's
		/// callback.
		/// </summary>
		private Dictionary<GetExpiredPositionsAction, Action<ExpiredPositionsEventsArgs>> mExpiredActions = new Dictionary<GetExpiredPositionsAction, Action<ExpiredPositionsEventsArgs>>();

		public GameLogicBase(AppMainModel mainModel)
		{
			MainModel = mainModel;
		}

		public AppMainModel MainModel { get; private set; }

		protected IPlatformConnection Connection { get; private set; }

		public abstract string GameName { get; }

		public abstract PositionFilterBase PositionFilter { get; }

		public abstract IOptionFilter OptionFilter { get; }

		public abstract GUIAbstractPlatformContainer CreatePlatformComponent(PrivotiaApplicationBase app, string name);

		public virtual string GetTerm(AppPlatformTerms terms)
		{
			return GameName;
		}

		public string GetUpperGameName()
		{
			// Capitalizes the first letter, so a name such as "forex" becomes "Forex";
			// FormatExpiryGraphRequest uses it.
			return char.ToUpper(GameName[0]) + GameName.Substring(1);
		}

		public virtual void SetConnection(IPlatformConnection connection)
		{
			Connection = connection;
			// Every position result of the connection reaches PositionResult, which keeps only
			// those whose action is in mTakenPositions.
			connection.OnPositionResult += PositionResult;
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// Favourite assets are shared by all the games.
		/// </summary>
		public AppFavoriteAssetModel FavoriteAssets
		{
			get
			{
				return MainModel.MainFavoriteAssetModel;
			}
		}

		/// <summary>
		/// A game the customer's account blocks can't be traded.
		/// </summary>
		public virtual bool IsTradable()
		{
			if (Connection == null)
			{
				return false;
			}

			// Blocked product names are compared to GameName exactly. A null list blocks nothing.
			IEnumerable<string> blocked = Connection.BlockedProducts;
			if (blocked != null)
			{
				foreach (string product in blocked)
				{
					if (product == GameName)
					{
						return false;
					}
				}
			}

			return true;
		}

		public virtual GUIComponent CreateCollapseListDropDown(PrivotiaApplicationBase app, GamePositionInfo position)
		{
			return null;
		}

		#region positions

		public virtual void TakePosition(AppTakePositionData data, AppTakePositionConfirmation confirmation)
		{
		}

		/// <summary>
		/// Sends the action that takes the position, and hands its result to the confirmation once it arrives.
		/// </summary>
		protected void TakePositionWith(TakePositionActionBase action, AppTakePositionData data, AppTakePositionConfirmation confirmation)
		{
			TakePositionEntry entry = new TakePositionEntry();
			entry.Data = data;
			entry.Confirmation = confirmation;
			// The entry is registered before sending, so a result raised while
			// Connection.TakePosition runs still finds it. Dictionary.Add throws if the same
			// action object is sent twice while pending.
			mTakenPositions.Add(action, entry);

			Connection.TakePosition(action);
		}

		private void PositionResult(object sender, PositionEventArgs e)
		{
			TakePositionEntry entry;
			if (e.Action == null || !mTakenPositions.TryGetValue(e.Action, out entry))
			{
				return;
			}

			// The entry is removed first, so each action's result reaches its confirmation only
			// once.
			mTakenPositions.Remove(e.Action);
			// The outcome is written into the very data object the caller passed, so the
			// confirmation gets the original request together with its position, result and
			// errors.
			entry.Data.Position = e.Position;
			entry.Data.Result = e.PositionResult;
			entry.Data.Errors = e.Error;
			entry.Confirmation.OnPositionResult(entry.Data);
		}

		public virtual void CancelPosition(AppTakePositionData data, AppTakePositionConfirmation confirmation)
		{
			// Only a position whose result has already arrived (PositionResult sets data.Position)
			// is cancelled. The confirmation is not called here.
			if (data.Position != null)
			{
				Connection.CancelPosition(GameName, data.Position);
			}
		}

		public virtual void SellPosition(AppPlatformPositionBase position, decimal currentRate)
		{
		}

		public virtual void RollOverPosition(AppPlatformPositionBase position, decimal currentRate)
		{
		}

		public virtual void StartDoubleUp(AppPlatformPositionBase position, decimal currentRate)
		{
		}

		public virtual bool CanSell(AppPlatformPositionBase position, decimal currentRate)
		{
			return false;
		}

		public virtual bool CanRollover(AppPlatformPositionBase position, decimal currentRate)
		{
			return false;
		}

		public virtual bool CanDoubleUp(AppPlatformPositionBase position, decimal currentRate)
		{
			return false;
		}

		public virtual bool AbuseCancel
		{
			get
			{
				return false;
			}
		}

		public virtual string GetPositionStatus(AppPlatformPositionBase position, decimal currentRate)
		{
			return string.Empty;
		}

		public virtual decimal GetEstimatedProfit(AppPlatformPositionBase position, decimal rate)
		{
			return 0;
		}

		#endregion

		#region options

		public virtual decimal GetProfit(AppPlatformOptionBase option, object[] additionalData)
		{
			return 0;
		}

		public virtual decimal GetLoss(AppPlatformOptionBase option, object[] additionalData)
		{
			// Loss is in percent of the amount; by default the whole amount is lost.
			return 100;
		}

		/// <summary>
		/// What the customer gets back for the amount when the position wins: the amount and its profit.
		/// </summary>
		public virtual decimal GetProfitForAmount(AppPlatformOptionBase option, decimal amount, object[] additionalData)
		{
			// Example: an amount of 100 with a profit of 80 percent gives 100 + 100 * 80 / 100 =
			// 180.
			return amount + amount * GetProfit(option, additionalData) / 100;
		}

		public virtual bool IsNoPositionTime(AppPlatformOptionBase option, object[] additionalData)
		{
			return false;
		}

		public virtual AppPlatformOptionBase OptionFromPosition(AppPlatformPositionBase position)
		{
			return null;
		}

		public virtual AppPlatformAssetData AssetFromOption(AppPlatformOptionBase option)
		{
			return null;
		}

		public GameStreamingAsset StreamingAssetFromPosition(AppPlatformPositionBase position)
		{
			// Goes from position to option to asset. A null at either step means no streaming data
			// is requested.
			AppPlatformOptionBase option = OptionFromPosition(position);
			if (option == null)
			{
				return null;
			}

			AppPlatformAssetData asset = AssetFromOption(option);
			if (asset == null)
			{
				return null;
			}

			return MainModel.GraphDataModel.RequestStreamingGraphData(new AppGraphDataRequest(GameName, asset, option));
		}

		public virtual IEnumerable<AppPresentableData> PresentableDataFromTakePositionData(AppTakePositionData data)
		{
			yield break;
		}

		public virtual IEnumerable<AppPresentableData> PresentableDataFromPosition(AppPlatformPositionBase position)
		{
			yield break;
		}

		#endregion

		#region graphs

		public virtual string GetStreamerRequestString(AppGraphDataRequest request)
		{
			if (request.Data == null)
			{
				return null;
			}

			return string.Format("asset_{0}", request.Data.id.Value);
		}

		public virtual string GetGraphRequestId(AppGraphDataRequest request)
		{
			// Builds an id from request type, parameters, game, option and asset. For example,
			// "Candle" with "h", game binary, option 7 and asset 3 gives "Candleh-binary-7-3"; a
			// request without asset data ends in "expired".
			string optionId = request.Option != null ? request.Option.GetId() : string.Empty;
			string dataId = request.Data != null ? request.Data.id.ToString() : "expired";

			return request.RequestType + (request.RequestParams ?? string.Empty) + "-" + GameName + "-" + optionId + "-" + dataId;
		}

		public virtual string FormatGraphRequest(string toForamt, string baseUrl, AppGraphDataRequest request)
		{
			if (request.RequestType == "Candle")
			{
				return FormatCandleRequest(baseUrl, request, request.RequestParams);
			}

			// Template slots: {0} base url, {1} game name, {2} request time, {3} option id.
			return string.Format(toForamt, baseUrl, GameName, request.RequestTime, request.Option.GetId());
		}

		// candles of the asset: {0} base url, {1} minutes, {2} candle size (m, h, d), {3} asset id
		protected string FormatCandleRequest(string baseUrl, AppGraphDataRequest request, string candleSize)
		{
			// The candle template comes from the connection's base urls. Without it, an empty
			// string is returned in place of a url.
			string toFormat = Connection.GetBaseUrl("CandleDataURL");
			if (toFormat == null)
			{
				return string.Empty;
			}

			return string.Format(toFormat, baseUrl, request.RequestTime, candleSize, request.Data.id.Value.ToString());
		}

		public virtual string FormatExpiryGraphRequest(string toForamt, string baseUrl, AppGraphDataRequest request)
		{
			// Uses the capitalized game name and the expired option's id. The option has to be an
			// AppExpiredOptionBase, or the cast throws.
			return string.Format(toForamt, baseUrl, GetUpperGameName(), ((AppExpiredOptionBase)request.Option).GetId());
		}

		#endregion

		/// <summary>
		/// A number the platform's settings give per key (per currency, per expiry), or the default.
		/// </summary>
		protected static decimal SettingsDecimal(JsonData values, string key, decimal defaultValue)
		{
			// Falls back to the default when values is not a JSON object, the key is null, or the
			// key is absent.
			if (values == null || !values.IsObject || key == null || !values.Keys.Contains(key))
			{
				return defaultValue;
			}

			JsonData item = values[key];
			decimal value;
			// Only string entries are read, parsed with the invariant culture so "1.25" means 1.25
			// on any device. An entry stored as a JSON number also falls back to the default.
			if (item == null || !item.IsString || !decimal.TryParse((string)item, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
			{
				return defaultValue;
			}

			return value;
		}

		#region expired positions

		/// <summary>
		/// Requests a page of the customer's expired positions of this game; the callback gets them filtered.
		/// The returned handle is the action, as the callback's args name it.
		/// </summary>
		public object GetExpiredPositions(int from, int limit, DateTime? date, int? assetId, Action<ExpiredPositionsEventsArgs> callback)
		{
			GetExpiredPositionsAction action = new GetExpiredPositionsAction(GameName, from, limit, assetId, date, ExpiredPositionsFinished, Connection);
			// The callback is stored before sending, so ExpiredPositionsFinished can match
			// args.Action to it. Each call builds a new action, so keys do not repeat.
			mExpiredActions.Add(action, callback);

			Connection.TakeAction(action);
			return action;
		}

		private void ExpiredPositionsFinished(ExpiredPositionsEventsArgs args)
		{
			Action<ExpiredPositionsEventsArgs> callback;
			// Results for unknown actions, or a second result for the same action, are ignored.
			if (!mExpiredActions.TryGetValue(args.Action, out callback))
			{
				return;
			}

			mExpiredActions.Remove(args.Action);

			// args.Data is the lazy FilterExpired sequence. It runs only when the callback
			// enumerates it, and runs again on each enumeration.
			args.Data = FilterExpired(args);
			if (callback != null)
			{
				callback(args);
			}
		}

		/// <summary>
		/// The default yields nothing; a game overrides this to pick its own expired positions out
		/// of the result.
		/// </summary>
		protected virtual IEnumerable<AppExpiredPositionBase> FilterExpired(ExpiredPositionsEventsArgs args)
		{
			yield break;
		}

		#endregion
	}
}
