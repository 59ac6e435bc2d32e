/*
 * Implements the binary-option game: it binds to a platform connection and keeps a money policy
 * whose amount limits come from platform settings or customer data, and it sends take-position,
 * sell, price, rollover and double-up requests to the connection as action objects. SetConnection
 * must run before the filters and most methods can work. The settings, customer-data and logout
 * events it subscribes to only set a flag, and the next Update call rebuilds the policy. Pending
 * take-position requests wait in a dictionary keyed by action until the matching position result
 * arrives. BinaryMoneyPolicy holds the chosen amount, clamped, stepped and truncated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AssemblyCSharp
{


	public class AppBinaryGame : GameLogicBase , IDoubleup , IPriceSellable , IRollover , ISellable
	{
		public AppBinaryGame(AppMainModel mainModel) : base(mainModel)
		{
			// Starting policy with limits 25 to 1000, so an amount exists before settings arrive;
			// InnerUpdateMoneyPolicy replaces it through LinkPolicy.
			mPolicy.LinkedObject = new BinaryMoneyPolicy(mainModel, 25, 1000, 5, 2);
		}


		/// <summary>
		/// Full type names handed to AddAnyEvent in SetConnection, so any settings or customer-data
		/// event schedules a policy rebuild.
		/// </summary>
		string [] mBinaryPolicyEvent = { typeof(AppPlatformSettings).FullName , typeof(AppPlatformCustomerData).FullName}; 

		/// <summary>
		/// Each in-flight take-position action maps to its request data and confirmation.
		/// TakePosition adds the entry and positionResult removes it once the result is delivered.
		/// </summary>
		private Dictionary<TakePositionActionBase , TakePositionEntry> mPositions = new Dictionary<TakePositionActionBase , TakePositionEntry>();

		protected IPlatformConnection mConnection { get; private set; }
		
		/// <summary>
		/// Limits last applied by InnerUpdateMoneyPolicy. Both stay zero until the first successful
		/// rebuild, so before then ValidatePrice accepts only 0.
		/// </summary>
		private decimal mMinPrice;
		private decimal mMaxPrice;
		
		private BinaryPositionFilter mPositionFilter;
		private BinaryOptionFilter mOptionFilter;
		
		/// <summary>
		/// Set by the event handlers and consumed in Update, so several events between two updates
		/// lead to a single rebuild.
		/// </summary>
		private bool mUpdateNextMoneyPolicy = false;
		
		public override	string GetTerm(AppPlatformTerms terms)
		{
			return "binaryOption";
		}
		/// <summary>
		/// Handler for the connection's OnPositionResult. Results for actions not in mPositions are
		/// ignored. The entry is removed after the confirmation is notified, so a repeated result
		/// for the same action does nothing.
		/// </summary>
		private void positionResult(object sender , PositionEventArgs e)
		{
			if(mPositions.TryGetValue(e.Action , out TakePositionEntry TakePositionEntryData))
			{
				TakePositionEntryData.Data.Position = e.Position;
				TakePositionEntryData.Data.Result = e.PositionResult;
				TakePositionEntryData.Data.Errors = e.Error;
				TakePositionEntryData.Confirmation.OnPositionResult(TakePositionEntryData.Data);
				mPositions.Remove(e.Action);
			}
		}
		
		/// <summary>
		/// Inclusive range check. With limits 25 and 1000, both 25 and 1000 pass and 24.99 fails.
		/// </summary>
		public bool ValidatePrice(decimal price)
		{
			if(price > mMaxPrice )
			{
				return false;
			}
			if(price < mMinPrice)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// The flag is cleared before the rebuild, so an event raised during the rebuild schedules
		/// another one for the next call.
		/// </summary>
		public override void Update()
		{
			if(mUpdateNextMoneyPolicy)
			{
				mUpdateNextMoneyPolicy = false;
				InnerUpdateMoneyPolicy();
			}	
		}

		GameObjectLink<IGameMoneyChangePolicy> mPolicy = new GameObjectLink<IGameMoneyChangePolicy>();
		
		/// <summary>
		/// Callers reach the policy through the link's proxy rather than a policy instance, because
		/// LinkPolicy swaps the linked object on each rebuild.
		/// </summary>
		public GameObjectLink<IGameMoneyChangePolicy>._Proxy MoneyPolicy
		{
			get{ return mPolicy.Proxy; }
		}
		
		public override PositionFilterBase PositionFilter
		{
			get
			{
				// Created lazily on first access with the connection current at that moment, and
				// cached from then on.
				if( mConnection == null )
				{
					throw new ArgumentNullException("Game Logic must be registered to a connection before calling the method");
				}
				return mPositionFilter ?? ( mPositionFilter = new BinaryPositionFilter(GameName, mConnection) );
			}
		}
		
		/// <summary>
		/// Virtual so a subclass can supply a filter in another mode. OptionFilter calls it once
		/// and caches the result.
		/// </summary>
		protected virtual BinaryOptionFilter CreateOptionFilter()
		{
			return new BinaryOptionFilter(mConnection, BinaryMode.Binary);
		}
		
		public override IOptionFilter OptionFilter
		{
			get
			{
				if( mConnection == null )
				{
					throw new ArgumentNullException("Game Logic must be registered to a connection before calling the method");
				}
				return mOptionFilter ?? (mOptionFilter =CreateOptionFilter());
			}
		}

		public override GUIComponent CreateCollapseListDropDown(PrivotiaApplicationBase app , GamePositionInfo position)
		{
		  	return null;
		}

		public override String GameName { get { return "binary"; } }
		
		public override GUIAbstractPlatformContainer CreatePlatformComponent(PrivotiaApplicationBase app , String name)
		{
			return new GUIContainerPlatformBinary(app , name , this);
		}
		
		/// <summary>
		/// Looks up the config under GameName ("binary") and otherwise falls back to the default
		/// config, which may itself be null; the caller handles that case.
		/// </summary>
		AppMoneyPolicyConfig GetMoneyPolicyConfig()
		{
			AppMoneyPolicyConfig appMoneyPolicyConfig = null;
			if(MainModel.Config.MoneyPolicyInfo.TryGetValue(GameName , out appMoneyPolicyConfig))
			{
				return appMoneyPolicyConfig;
			}
			return MainModel.Config.DefaultMoneyPolicyConfig;
		}
		
		// A policy rebuilt on a data refresh keeps the amount chosen (within its limits), as the 60-second policy does.
		private void LinkPolicy(BinaryMoneyPolicy policy)
		{
			// The amount is read from the old policy before it is replaced. For example, an amount
			// of 30 carried into new limits of 50 to 500 becomes 50.
			policy.Input(mPolicy.LinkedObject.GetValue());
			mPolicy.LinkedObject = policy;
		}

		private void UpdateMoneyPolicy()
		{
			mUpdateNextMoneyPolicy = true;
		}
		
		/// <summary>
		/// Limits are rebuilt in layers, and each later step overrides the earlier ones: regular
		/// settings for the connection currency, then customer-specific min and max, or else VIP
		/// settings. It returns quietly if the connection, its settings or the currency are
		/// missing.
		/// </summary>
		private void InnerUpdateMoneyPolicy()
		{
			if ( mConnection == null )
			{
				return;
			}
			
			if ( mConnection.Settings == null )
			{
				return;
			}
			
			string strCurrency = mConnection.CurrencyType;

			if( strCurrency == null )
			{
				return ;
			}
			
			AppPlatformSettings connectionSettings = mConnection.Settings;
			
			AppMoneyPolicyConfig moneyPolicyConfig = GetMoneyPolicyConfig();
			
			if(moneyPolicyConfig == null)
			{
				// Fallback used when neither a per-game config nor a default config exists.
				moneyPolicyConfig = new AppMoneyPolicyConfig(5 , 2);
			}
			
			try
			{

				// Settings map a currency code to a string amount, parsed with the invariant
				// culture so that "25.5" reads the same on any device. Both values are parsed
				// before anything is assigned. If any lookup, cast or parse throws, the previous
				// limits and policy stay in place and the error is logged.
				decimal regularMin = Decimal.Parse( ( string )connectionSettings.regularPositionMin[strCurrency], CultureInfo.InvariantCulture);

				decimal regularMax =Decimal.Parse((string)connectionSettings.regularPositionMax[strCurrency], CultureInfo.InvariantCulture);

				mMinPrice = regularMin;

				mMaxPrice = regularMax;

				LinkPolicy(new BinaryMoneyPolicy(MainModel , regularMin , regularMax , moneyPolicyConfig.PolicyStep , moneyPolicyConfig.DecimalPoints));
			}

			catch(Exception e)
			{
				
				GameLogger.ErrorLog(e.ToString());
				
			}
			
			if( mConnection.CustomerData == null )
			{
				
				return ;
				
			}
			
			if( mConnection.CustomerData == null )
			{
				return;
			}
			
			if( mConnection.CustomerData.data == null )
			{
				return ;
			}
			
			if( ( mConnection.CustomerData.data.customers == null ) || ( mConnection.CustomerData.data.customers.Length == 0 ) )
			{
				return ;
			}
			
			// Only the first customer record is used.
			AppPlatfromCustomerSpecificData customerDataSpecific =( AppPlatfromCustomerSpecificData )mConnection.CustomerData.data.customers[0];
			
			// Switches to the customer's own currency, which the VIP lookup below then uses.
			strCurrency = customerDataSpecific.currency;
			
			// Customer-specific limits take precedence over VIP ones, but only when both the
			// minimum and the maximum are present.
			if( customerDataSpecific.settings.minPositionAmount.HasValue && customerDataSpecific.settings.maxPositionAmount.HasValue )
			{
				mMinPrice = customerDataSpecific.settings.minPositionAmount.Value;

				mMaxPrice = customerDataSpecific.settings.maxPositionAmount.Value;

				LinkPolicy(new BinaryMoneyPolicy(MainModel , mMinPrice , mMaxPrice , moneyPolicyConfig.PolicyStep , moneyPolicyConfig.DecimalPoints));
			}
			else if(customerDataSpecific.VIPGroup == "VIP")
			{
				try
				{

					decimal vipMin = Decimal.Parse( ( string )connectionSettings.minPositionVip[strCurrency], CultureInfo.InvariantCulture);
				
					decimal vipMax = Decimal.Parse( ( string )connectionSettings.maxPositionVip[strCurrency], CultureInfo.InvariantCulture );
				
					mMinPrice = vipMin;
				
					mMaxPrice = vipMax;
				
					LinkPolicy(new BinaryMoneyPolicy(MainModel , vipMin , vipMax , moneyPolicyConfig.PolicyStep , moneyPolicyConfig.DecimalPoints));

				}

				catch(Exception e)
				{

					GameLogger.ErrorLog(e.ToString());

				}
				
			}
			
		}

		/// <summary>
		/// Registers the base class first, then stores the connection and subscribes. The first
		/// rebuild is only scheduled here and runs on the next Update.
		/// </summary>
		public override void SetConnection(IPlatformConnection connection)
		{
			base.SetConnection(connection);
			mConnection = connection;

			mConnection.OnLoggedOut += (sender , e) => UpdateMoneyPolicy();

			mConnection.AddAnyEvent(mBinaryPolicyEvent , UpdateMoneyPolicy );
			UpdateMoneyPolicy();

			mConnection.OnPositionResult += positionResult;
		}

		public void StartTakePositionLogic( AppTakePositionData data)
		{
			// Hands the data to the shared take-position model together with the simple dialog and
			// input handler.
			MainModel.TakePositionModel.StartTakePosition(data , MainModel.App.View.SimpleTakePositionDialog , MainModel.App.Controller.SimpleTakePositionInput , "BaOB" );
			
		}

		public override void RollOverPosition(AppPlatformPositionBase position, decimal currentRate)
		{
			// The cast throws if the position is not a binary position.
			AppBinaryPlatformPosition binaryPlatformPosition = (AppBinaryPlatformPosition)position;
			RolloverDialogData rolloverDialogData = new RolloverDialogData(position , binaryPlatformPosition.position , currentRate);
			MainModel.SimpleRolloverModel.StartRolloverModel(rolloverDialogData);
		}

		public override void SellPosition(AppPlatformPositionBase position, decimal currentRate)
		{
			AppBinaryPlatformPosition binaryPlatformPosition = (AppBinaryPlatformPosition)position;
			// Looks the option up by its id string. If the filter does not know the option, no
			// sell dialog opens.
			AppPlatformBinaryOption option = (AppPlatformBinaryOption)mOptionFilter.OptionById(binaryPlatformPosition.optionId.Value.ToString());
			if(option == null)
			{
				return;
			}
			AppPlatformAssetData asset = MainModel.GetAssetById(option.assetId.Value);
			SellDialogModelData sellDialogModelData = new SellDialogModelData(asset , option , binaryPlatformPosition , currentRate);
			MainModel.SellModel.StartSellModel(sellDialogModelData);
		}

		public override void TakePosition(AppTakePositionData data , AppTakePositionConfirmation confirmation)
		{
			BinaryTakePositionAction takePositionAction = new BinaryTakePositionAction(this , (AppPlatformBinaryOption)data.Option , data.Amount , data.Direction , mConnection);

			TakePositionEntry takePositionEntry = new TakePositionEntry();

			takePositionEntry.Confirmation = confirmation;

			takePositionEntry.Data = data;

			// The entry is registered before the action is sent, so a result raised during
			// TakePosition still finds it. Dictionary.Add throws if the same action is added
			// twice.
			mPositions.Add(takePositionAction , takePositionEntry);
			
			mConnection.TakePosition(takePositionAction);
		}

		public override void CancelPosition(AppTakePositionData data , AppTakePositionConfirmation confirmation)
		{
			// Only a request whose position was already filled in by positionResult can be
			// cancelled; otherwise nothing happens.
			if(data.Position != null)
			{
				mConnection.CancelPosition(GameName , data.Position);
			}
			
		}

		/// <summary>
		/// Placeholders are asset id, option id and connection label. For example, asset 12, option
		/// 345 and label L give "asset_12_345_L"; the unpriced form gives "asset_12".
		/// </summary>
		private string mAssetFormat = "asset_{0}_{1}_{2}";
		private string mUnpricedAssetFormat = "asset_{0}";
		
		/// <summary>
		/// Returns null when the request carries no asset data, and an asset-only key when it
		/// carries no option.
		/// </summary>
		public override string GetStreamerRequestString(AppGraphDataRequest request)
		{
			if(request.Data == null)
			{
				return null;
			}

			if(request.Option == null)
			{
				return string.Format(mUnpricedAssetFormat , request.Data.id.Value);
			}
			
			long val = ((AppPlatformBinaryOption)request.Option).id.Value;

			return string.Format(mAssetFormat , request.Data.id.Value , val , mConnection.LabelName);
		}

		/// <summary>
		/// This is a lazy iterator, so the values are read when the caller enumerates it. It yields
		/// investment, payout and expiry rows, or nothing if the option is not binary.
		/// </summary>
		public override IEnumerable<AppPresentableData> PresentableDataFromTakePositionData(AppTakePositionData data)
		{

			AppPlatformBinaryOption binary = data.Option as AppPlatformBinaryOption;
			
			if(binary == null)
			{

				GameLogger.DebugLog("binary present error");

				yield break;
			}
			
			yield return new AppPresentableData("investment" , MainModel.FormatCurrency(data.Amount));
			
			// Passes null as the extra data to the base profit calculation.
			decimal profit= GetProfitForAmount(data.Option , data.Amount , null);
			
			yield return new AppPresentableData("payout" , MainModel.FormatCurrency(profit));

			string endDate = mConnection.Time.FormatDateTime(binary.endDate.Value , MainModel.Config.SplitSimpleDateFormat);

			yield return new AppPresentableData("expiryDate" , endDate);

		}

		/// <summary>
		/// Yields an asset-name row before the investment, payout and expiry rows. Any missing id,
		/// option, asset or name logs a message and yields nothing.
		/// </summary>
		public override IEnumerable<AppPresentableData> PresentableDataFromPosition(AppPlatformPositionBase position)
		{
			AppBinaryPlatformPosition binary = position as AppBinaryPlatformPosition;
			
			if(binary == null || !binary.amount.HasValue || !binary.optionId.HasValue)
			{

				GameLogger.DebugLog("binary present error");

				yield break;
			}
			
			AppPlatformBinaryOption option =(AppPlatformBinaryOption) mOptionFilter.OptionById(binary.optionId.Value.ToString());
			
			if(option == null || !option.assetId.HasValue)
			{

				GameLogger.DebugLog("binary present error");

				yield break;
			}

			AppPlatformAssetData asset = MainModel.GetAssetById(option.assetId.Value);
			
			if(asset == null || asset.name == null)
			{

				GameLogger.DebugLog("binary present error");

				yield break;
			}
			
			yield return new AppPresentableData("asset" , asset.name);
			
			yield return new AppPresentableData("investment" , MainModel.FormatCurrency(binary.amount.Value));
			
			decimal profit = GetProfitForAmount(option , binary.amount.Value , null);
			
			yield return new AppPresentableData("payout" , MainModel.FormatCurrency(profit));

			string endDate = mConnection.Time.FormatDateTime(option.endDate.Value , MainModel.Config.SplitSimpleDateFormat);

			yield return new AppPresentableData("expiryDate" , endDate);
		}

		/// <summary>
		/// Candle requests ignore the given format and fetch "CandleDataURL" from the connection;
		/// the placeholders are base, time, params and asset id. If the URL is not configured, the
		/// result is an empty string. Other requests fill base, game name, time and option id.
		/// </summary>
		public override string FormatGraphRequest(string toForamt, string baseUrl, AppGraphDataRequest request)
		{
			if(request.RequestType == "Candle")
			{

				toForamt = mConnection.GetBaseUrl("CandleDataURL");

				if(toForamt == null)
				{
					return string.Empty;
				}
				
				return string.Format( toForamt , baseUrl , request.RequestTime , request.RequestParams , request.Data.id.Value.ToString());
			}

			GameLogger.DebugLog("format string" , toForamt);
			
			return string.Format( toForamt , baseUrl , GameName , request.RequestTime  , ((AppPlatformBinaryOption)request.Option).id.Value.ToString());
		}

		/// <summary>
		/// Placeholders are base URL, upper-case game name from the base class, and expired option
		/// id.
		/// </summary>
		public override string FormatExpiryGraphRequest(string toForamt, string baseUrl, AppGraphDataRequest request)
		{
			return string.Format(toForamt , baseUrl , GetUpperGameName() , ((AppExpiredOptionBase)request.Option).GetId());
		}

		private void actionResult(object sender , ActionEventArgs e)
		{
			
		}
		
		/// <summary>
		/// The callback goes into the action; this class never calls it itself. The same pattern is
		/// used in GetPrice, RollOver and DoubleUp.
		/// </summary>
		public void Sell(AppPlatformSellRequest request , Action<AppPlatformSellRequest> callback)
		{
			BinarySellAction binarySellAction = new BinarySellAction(this , request , callback ,  mConnection);
			mConnection.TakeAction(binarySellAction);
		}
		
		public void GetPrice(AppPlatformPriceRequest request , Action<AppPlatformPriceRequest> callback)
		{
			BinaryRequestPriceAction binaryRequestPriceAction = new BinaryRequestPriceAction(request , callback , mConnection);
			mConnection.TakeAction(binaryRequestPriceAction);
		}
		
		public override string GetPositionStatus(AppPlatformPositionBase position , decimal currentRate )
		{
			AppBinaryPlatformPosition binaryPosition = (AppBinaryPlatformPosition)position;
			return MainModel.AppPutCallModel.GetPositionStatus(binaryPosition.position ,binaryPosition.rate.Value , currentRate );
		}
		
		public void RollOver(AppRolloverRequest request , Action<AppRolloverRequest> callback)
		{
			BinaryRolloverAction action = new BinaryRolloverAction(this , callback ,request ,  mConnection);
			mConnection.TakeAction(action);
		}
		
		/// <summary>
		/// Adds the rollover percentage to the amount and floors the result to cents. An amount of
		/// 100 at 15 gives 115. An amount of 33.33 at 15 gives 38.3295, which floors to 38.32.
		/// </summary>
		public decimal? GetRolloverAmount(AppPlatformPositionBase position)
		{
			AppBinaryPlatformPosition binaryPosition = position as AppBinaryPlatformPosition;

			if(binaryPosition == null || !binaryPosition.amount.HasValue)
			{
				return null;
			}
			
			AppPlatformSettings settings = mConnection.Settings;
			
			if(settings == null)
			{
				return null;
			}
			
			decimal res = (settings.rolloverPercentage / 100) * binaryPosition.amount.Value + binaryPosition.amount.Value;
			
			return Math.Floor(res * 100) / 100;
		}
		
		/// <summary>
		/// Reads mConnection directly, so it needs SetConnection to have run first.
		/// </summary>
		public decimal? RolloverPercentage
		{
			get
			{
				AppPlatformSettings setting = mConnection.Settings;
				
				if(setting == null)
				{
					return null;
				}
				
				return setting.rolloverPercentage;
			}
			
		}

		/// <summary>
		/// Builds the key from RequestType + params + "-binary-" + option id + "-" + data id, with
		/// "expired" used when there is no asset data. For example, type "Line" with no params,
		/// option 7 and data 3 gives "Line-binary-7-3".
		/// </summary>
		public override String GetGraphRequestId(AppGraphDataRequest request)
		{
			String optionId = string.Empty;
			if(request.Option != null)
			{
				if(request.Option is AppPlatformBinaryOption)
				{
					optionId = (request.Option as AppPlatformBinaryOption).id.ToString();
				}
				else
				{
					optionId = (request.Option as AppExpiredBinaryOptionData).id.ToString();
				}
			}
			
			String dataId = "expired";
			if(request.Data != null)
			{
				dataId = request.Data.id.ToString();
			}
			
			String additional = string.Empty;
			
			if(request.RequestParams != null)
			{
				additional = request.RequestParams;
			}
			
			return request.RequestType + additional + "-" + GameName + "-" + optionId + "-" + dataId;
		}
		
		/// <summary>
		/// Lazily lists rollover targets: options on the same asset that end no earlier than the
		/// current one, excluding the current one. If lastDayOptionRollover is unset, nothing is
		/// yielded.
		/// </summary>
		public IEnumerable<AppPlatformOptionBase> GetAvailableOptions(AppPlatformPositionBase position)
		{
			AppBinaryPlatformPosition binary = position as AppBinaryPlatformPosition;
			
			AppPlatformBinaryOption option = OptionFilter.OptionById(binary.optionId.Value.ToString()) as AppPlatformBinaryOption;
			
			AppPlatformSettings settings = mConnection.Settings;
			
			if(option == null || settings == null)
			{
				yield break;
			}
			
			if(!settings.lastDayOptionRollover.HasValue)
			{
				yield break;
			}
			
			AppPlatformBinaryOption[] items = mOptionFilter.AssetAvailableOptions(option.assetId.Value).Cast<AppPlatformBinaryOption>().ToArray();
			
			int end = items.Length;
			
			// When last-day rollover is off, the final entry of the asset's option list is left
			// out.
			if(!settings.lastDayOptionRollover.Value)
			{
				--end;
			}
			
			for(int i = 0; i < end ; ++i)
			{
				AppPlatformBinaryOption item = items[i];
				
				if(item.endDateTimestamp < option.endDateTimestamp)
				{
					continue;
				}
				
				if(item.id.Value == option.id.Value)
				{				
					continue;
				}
				
				
				GameLogger.DebugLog("option" , item.id.Value);
				
				yield return item;
				
			}
			
			
		}
		
		/// <summary>
		/// Payout is the rollover amount plus the profit percentage of it. With a rollover amount
		/// of 115 and profit 80, that is 0.8 × 115 + 115 = 207.
		/// </summary>
		public decimal? GetRolloverPayout(AppPlatformPositionBase position)
		{
			decimal? rolloverAmount = GetRolloverAmount(position);
			
			if(rolloverAmount == null)
			{
				return rolloverAmount;
			}
			
			AppBinaryPlatformPosition binaryPosition = position as AppBinaryPlatformPosition;
			
			AppPlatformBinaryOption option = OptionFilter.OptionById(binaryPosition.optionId.Value.ToString()) as AppPlatformBinaryOption;
			
			if(option == null)
			{
				return null;
			}

			return (option.profit.Value / 100 ) * rolloverAmount.Value + rolloverAmount;
		}
		
		/// <summary>
		/// Rollover is allowed only for a position currently rated "loose" by the put/call model,
		/// whose option is known and has its cutoff times set. The current time must also be
		/// outside both cutoffs. With noPositionTime 2, expiry 10:05 and now 10:04, 10:06 is past
		/// expiry, so the result is false.
		/// </summary>
		public override bool CanRollover(AppPlatformPositionBase position , decimal currentRate)
		{
			if(GetPositionStatus(position, currentRate) != "loose")
			{
				return false;
			}
			
			AppBinaryPlatformPosition binaryPositionData = position as AppBinaryPlatformPosition;
			
			AppPlatformBinaryOption binaryOptionData =(AppPlatformBinaryOption)OptionFilter.OptionById(binaryPositionData.optionId.Value.ToString());
			
			if(binaryOptionData == null)
			{
				return false;
			}
			
			if(!binaryOptionData.noPositionTime.HasValue || !binaryOptionData.endDate.HasValue || !binaryOptionData.noRolloverTime.HasValue)
			{
				return false;
			}
			
			DateTime utcNow = mConnection.Time.UtcNow;
			
			if(utcNow + TimeSpan.FromMinutes(binaryOptionData.noPositionTime.Value) > GameCommon.UnixTimeStampToDateTime(binaryOptionData.endDateTimestamp.Value) )
			{				
				return false;
			}

			// The expiry must also lie at least noRolloverTime minutes ahead of now.
			if(GameCommon.UnixTimeStampToDateTime(binaryOptionData.endDateTimestamp.Value) < utcNow + TimeSpan.FromMinutes(binaryOptionData.noRolloverTime.Value) )
			{				
				return false;
			}
			
			return true;
			
		}
		
		/// <summary>
		/// Selling needs a valid option, asset data, no suspension flag, and enabled buy-out if
		/// that flag is present. A missing bmoSuspended or bmoEnabled does not block the sale. The
		/// last step is the same no-position cutoff as rollover.
		/// </summary>
		public override bool CanSell(AppPlatformPositionBase position,  decimal currentRate)
		{
			AppBinaryPlatformPosition binaryPositionData = position as AppBinaryPlatformPosition;
			
			AppPlatformBinaryOption binaryOptionData = OptionFilter.OptionById(binaryPositionData.optionId.Value.ToString()) as AppPlatformBinaryOption;
			
			if(binaryOptionData == null)
			{
				return false;
			}
			
			if(!binaryOptionData.IsValid())
			{
				return false;
			}
			
			AppPlatformAssetEntry asset = mConnection.GetAssetDataById(binaryOptionData.assetId.Value);
			if(asset == null || asset.AssetData == null)
			{
				return false;
			}
			if(binaryOptionData.bmoSuspended.HasValue)
			{
				if(binaryOptionData.bmoSuspended.Value == true || !binaryOptionData.noPositionTime.HasValue || !binaryOptionData.endDate.HasValue || !binaryOptionData.maxBuyOutTime.HasValue || !binaryOptionData.endDateTimestamp.HasValue)
				{
					return false;
				}
			}
			
			if(asset.AssetData.bmoEnabled.HasValue)
			{
				if(asset.AssetData.bmoEnabled.Value != true)
				{
					return false;
				}
			}
			
			DateTime utcNow = mConnection.Time.UtcNow;
			
			if(utcNow + TimeSpan.FromMinutes(binaryOptionData.noPositionTime.Value) > GameCommon.UnixTimeStampToDateTime(binaryOptionData.endDateTimestamp.Value) )
			{				
				return false;
			}
			
			return true;
			
		}
		
		public override AppPlatformOptionBase OptionFromPosition(AppPlatformPositionBase position)
		{
			AppBinaryPlatformPosition binaryPositionData = position as AppBinaryPlatformPosition;
			
			return OptionFilter.OptionById(binaryPositionData.optionId.Value.ToString());
		}
		
		public override AppPlatformAssetData AssetFromOption(AppPlatformOptionBase option)
		{
			AppPlatformBinaryOption binaryOptionData = option as AppPlatformBinaryOption;
			
			return mConnection.GetAssetDataById(binaryOptionData.assetId.Value).AssetData;
		}
		
		/// <summary>
		/// Does nothing for non-binary positions.
		/// </summary>
		public override void StartDoubleUp(AppPlatformPositionBase position, decimal currentRate)
		{
			AppBinaryPlatformPosition binaryPositionData = position as AppBinaryPlatformPosition;
			
			if(binaryPositionData == null)
			{
				return;
			}
			
			DoubleUpDialogData dialogData = new DoubleUpDialogData(position , binaryPositionData.position , currentRate);
			MainModel.SimpleDoubleupModel.StartDoubleUp(dialogData);
		}
		
		/// <summary>
		/// Only the no-position cutoff is checked, so an option expiring within noPositionTime
		/// minutes cannot be doubled up.
		/// </summary>
		public override bool CanDoubleUp(AppPlatformPositionBase position , decimal currentRate)
		{
			AppBinaryPlatformPosition binaryPositionData = position as AppBinaryPlatformPosition;
			
			AppPlatformBinaryOption binaryOptionData = OptionFilter.OptionById(binaryPositionData.optionId.Value.ToString()) as AppPlatformBinaryOption;
			
			if(binaryOptionData == null)
			{
				return false;
			}
			
			if(!binaryOptionData.noPositionTime.HasValue || !binaryOptionData.endDate.HasValue )
			{
				return false;
			}
			
			DateTime utcNow = mConnection.Time.UtcNow;
			
			if(utcNow + TimeSpan.FromMinutes(binaryOptionData.noPositionTime.Value) > GameCommon.UnixTimeStampToDateTime(binaryOptionData.endDateTimestamp.Value) )
			{				
				return false;
			}
			
			return true;
		}
		
		public void DoubleUp(AppDoubleUpRequest request , Action<AppDoubleUpRequest> callback)
		{
			AppBinaryDoubleupAction doubleupAction = new AppBinaryDoubleupAction(this , request , callback , this ,  mConnection);
			mConnection.TakeAction(doubleupAction);
		}
		
		/// <summary>
		/// Profit is a percentage; 0 is returned when the option or its value is missing.
		/// </summary>
		public override decimal GetProfit(AppPlatformOptionBase option, object[] additionalData)
		{
			AppPlatformBinaryOption binaryOption = option as AppPlatformBinaryOption;
			
			if(binaryOption == null || !binaryOption.profit.HasValue)
			{
				return 0;
			}
			
			return binaryOption.profit.Value;
		}
		
		public override decimal GetLoss(AppPlatformOptionBase option, object[] additionalData)
		{
			AppPlatformBinaryOption binaryOption = option as AppPlatformBinaryOption;
			
			if(binaryOption == null || !binaryOption.loss.HasValue)
			{
				// A missing loss is treated as 100, meaning the full amount is lost.
				return 100;
			}
			
			return binaryOption.loss.Value;
		}

		/// <summary>
		/// Returns false without a connection or for a non-binary option. It returns true once now
		/// plus noPositionTime minutes passes the expiry.
		/// </summary>
		public override bool IsNoPositionTime(AppPlatformOptionBase option, object[] additionalData)
		{
			if(mConnection == null)
			{
				return false;
			}
			
			AppPlatformBinaryOption binaryOption = option as AppPlatformBinaryOption;
			
			if(binaryOption == null)
			{
				return false;
			}
			
			DateTime utcNow = mConnection.Time.UtcNow;
			
			if(utcNow + TimeSpan.FromMinutes(binaryOption.noPositionTime.Value) > GameCommon.UnixTimeStampToDateTime(binaryOption.endDateTimestamp.Value) )
			{				
				return true;
			}

			return false;

		}

		/// <summary>
		/// Lazily filters server results, skipping errors, nulls and invalid entries. Each kept
		/// position, and its expired option, is stamped with GameName.
		/// </summary>
		protected override IEnumerable<AppExpiredPositionBase> FilterExpired( ExpiredPositionsEventsArgs args )
		{
			
			if(args.Error != null || args.Result == null || args.Result.data == null)
			{
				yield break;
			}
			
			GameLogger.DebugLog(args.Result.data.expiredBinary);
			
			if(args.Result.data.expiredBinary == null)
			{
				yield break;
			}
			
			foreach(AppExpiredBinaryPosition pos in args.Result.data.expiredBinary)
			{
				
				if(pos == null)
				{
					continue;
				}
				
				if(pos.IsValid())
				{
					pos.GameId = GameName;
					pos.ExpiredOption.GameId = GameName;
					yield return pos;
				}
				
			}
		}


		/// <summary>
		/// Returns true only when the customer's abuseCancel.binary is set to true; any missing
		/// piece gives false.
		/// </summary>
		public override bool AbuseCancel
		{
			get
			{
				if(mConnection == null)
				{
					return false;
				}
				
				AppPlatformCustomerData data = mConnection.CustomerData;
				
				if(data == null)
				{
					return false;
				}
				
				AppPlatfromCustomerSpecificData customerData = data.GetSpeicificData();
				
				if(customerData == null)
				{
					return false;
				}
				
				if(customerData.abuseCancel == null)
				{
					return false;
				}
				
				bool? value = customerData.abuseCancel.binary;
				
				if(!value.HasValue)
				{
					return false;
				}

				return value.Value;

			}
		}

		/// <summary>
		/// A win returns the profit for the amount. A loss returns the amount times (1 − loss/100),
		/// so 100 with loss 90 gives 10. A draw returns the amount. Any other status gives 0.
		/// </summary>
		public override decimal GetEstimatedProfit(AppPlatformPositionBase position, decimal rate)
		{
			AppBinaryPlatformPosition binoptPosition = position as AppBinaryPlatformPosition;

			if(position == null)
			{
				return 0;
			}
			
			if(!position.IsValid())
			{
				return 0;
			}
			
			AppPlatformBinaryOption option = OptionFromPosition(position) as AppPlatformBinaryOption;
			
			if(option == null)
			{
				return 0;
			}
			
			string status = GetPositionStatus(position,rate );
			
			if(status == "win")
			{
				return GetProfitForAmount(option , binoptPosition.amount.Value , null);
			}
			
			if(status == "loose")
			{
				decimal loss = GetLoss(option , null);

				if(!binoptPosition.amount.HasValue)
				{
					return 0;
				}

				decimal ret =  binoptPosition.amount.Value * ( 1 - (loss / 100 ));
				
				return ret;
				
			}

			if(status == "draw")
			{
				if(binoptPosition.amount.HasValue)
				{
					return binoptPosition.amount.Value;
				}
			}

			return 0;

		}
	}

	/// <summary>
	/// Holds the amount selected by the user within [min, max]. Every actual change to the value
	/// raises Changed.
	/// </summary>
	public class BinaryMoneyPolicy : IGameMoneyChangePolicy
	{
		public event Action RefreshRequired;
		public event Action Changed;

		private decimal mMin;
		private decimal mMax;

		private decimal mGap;

		/// <summary>
		/// Starts at the minimum. mTruncate becomes 10^decimalPoints, so 2 decimal points give 100.
		/// </summary>
		public BinaryMoneyPolicy(AppMainModel mainModel , decimal min , decimal max , decimal gap , int decimalPoints)
		{
			mMainModel = mainModel;
			mMin = min;
			mMax = max;
			mValue = mMin;
			mGap = gap;

			mTruncate = 1;
			
			for(int i = 0; i < decimalPoints ;++ i)
			{
				mTruncate *= 10;
			}

			mFormat = GameCommon.TailDigitsToFormatOmit(decimalPoints);

		}

		/// <summary>
		/// Steps up by the gap, capped at max: value 995 with gap 10 and max 1000 gives 1000. No
		/// truncation is applied here.
		/// </summary>
		public decimal Add()
		{
			return mValue = Math.Min(mValue + mGap , mMax);
		}

		/// <summary>
		/// Steps down by the gap, floored at min.
		/// </summary>
		public decimal Decrease()
		{
			return mValue = Math.Max(mValue - mGap , mMin);
		}

		public decimal GetValue()
		{
			return mValue;
		}

		/// <summary>
		/// Clamps and then truncates toward zero. With limits 25 to 1000 and 2 decimal points,
		/// 33.339 becomes 33.33 and 2000 becomes 1000.
		/// </summary>
		public decimal Input(decimal input)
		{
			mValue = Math.Max(Math.Min(input , mMax) , mMin );
			mValue = Math.Truncate(mValue * mTruncate) / mTruncate;
			
			return mValue;
		}

		/// <summary>
		/// The setter raises Changed only when the value actually differs, so setting the same
		/// value again is silent.
		/// </summary>
		private decimal mValue
		{
			get
			{
				return __mValue;
			}
			set
			{
				if(__mValue != value)
				{
					__mValue = value;
					if(Changed != null)
					{
						Changed();
					}
				}
			}
		}
		private decimal __mValue;

		private decimal mTruncate;

		private string mFormat;

		private AppMainModel mMainModel;

		/// <summary>
		/// Strips a leading currency sign before parsing. Empty text counts as a successful parse
		/// of 0. Otherwise decimal.TryParse runs with the current culture.
		/// </summary>
		public bool TryParseString(string value , out decimal res)
		{
			GameLogger.DebugLog("parse value" , value);

			if(value.StartsWith(mMainModel.Connection.CurrencySign))
			{
				value = value.Substring(mMainModel.Connection.CurrencySign.Length);

				GameLogger.DebugLog("new value to parse" , value);
			}

			if(value.Length == 0)
			{
				res = 0;
				return true;
			}

			return decimal.TryParse(value, out res);
		}

		/// <summary>
		/// Prefixes the currency sign to the value formatted with the decimal-point format built in
		/// the constructor.
		/// </summary>
		public string ValueToString(decimal value)
		{
			return mMainModel.Connection.CurrencySign + string.Format(mFormat , value);
		}

	}		
}
