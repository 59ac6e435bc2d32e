/*
 * Defines the abstract base for a platform connection: derived classes supply login, positions,
 * assets, language, settings and session behaviour, while this class owns most of the notification
 * events and the protected Raise methods that fire them. A derived class reports outcomes by
 * calling those methods, and each one invokes its event synchronously on the calling thread, but
 * only when something is subscribed. Several requests, such as the auth-key and regulation calls,
 * return nothing, so their results reach callers only through these events or through callback
 * arguments.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	using System;

	public abstract class AbstractConnectionBase : IPlatformConnection
	{
		#region Public Events

		/// <summary>
		/// Declared abstract, unlike the events further down, so each derived class provides its
		/// own storage and raising for it; no Raise helper in this class fires it.
		/// </summary>
		public abstract event EventHandler OnRegulationStatusChanged;

		public abstract void Update();

		#endregion

		public abstract IEnumerable<AppPlatformCountryObject> Countries { get; }
		#region Public Methods and Operators

		public abstract void Initialize();

		public abstract void Login(Dictionary<string, string> loginData);

		public abstract void Logout();

		public abstract void TakePosition(TakePositionActionBase action);

		public abstract void TakeAction(TakePlatformActionBase action);

		#endregion

		#region Public Properties

		public abstract IEnumerable<string> AssetTypes { get; }

		public abstract AppPlatformCustomerData CustomerData { get; }

		public abstract bool IsInitilzied { get; }

		public abstract bool IsLoggedIn { get; }

		public abstract bool IsPlatformReady { get; }

		#endregion

		public abstract bool IsAssetFavorite(int assetID);

		public abstract void SetAssetFavorite(int assetID, bool isFavorite);

		public abstract IEnumerable<AppPlatformAssetData> GetAssetsOfType(string assetType);


		public abstract IEnumerable<string> SupportedLanguages { get; }

		/// <summary>
		/// This is the only language member with a setter; the derived class handles the switch and
		/// can report it through RaiseOnLanguageChanging and RaiseLanguageChanged.
		/// </summary>
		public abstract string CurrentLanguage { get; set; }
		public abstract AppPlatformTerms PlatformLanguage { get; }

		public abstract IPlatformTime Time { get; }

		public abstract IPlatformStreamingAssetManager StreamingAssets { get; }

		#region Public Events

		/// <summary>
		/// These are field-like events, so C# lets only this class invoke them; derived classes
		/// must go through the protected Raise methods below, while subscribers attach with += as
		/// usual.
		/// </summary>
		public event EventHandler<ActionEventArgs> OnPlatformActionResult;

		public event EventHandler<PlatformErrorEventArgs> OnError;

		public event EventHandler OnPositionDataRefresh;

		public event EventHandler<PlatformLoggedInEventArgs> OnLoggedIn;

		public event EventHandler<EventArgs> OnLoggedOut;

		public event EventHandler OnPlatformReady;

		public event EventHandler OnInitialized;

		public event EventHandler ConnectionFailed;

		public event EventHandler TradableAssetDataRefresh;

		public event EventHandler<PositionEventArgs> OnPositionResult;

		public event EventHandler OnLanguageChanged;

		public event EventHandler CurrencyChanged;

		public event EventHandler<AssetAvailableEventArgs> OnAssetDataAvailable;

		public event EventHandler OnLanguageChanging;

		#endregion

		public abstract void GetGraphData(AppGraphDataRequest request);

		public abstract IEnumerable<AppPlatformPositionBase> GetPositionsByGameId(string gameId);

		public abstract string LabelName { get; }


		public abstract IEnumerable<AppPlatformOptionBase> GetOptionsForAsset(string gameId, int assetId);

		public abstract AppPlatformAssetEntry GetAssetDataById(int assetId);

		public abstract int GetAssetIdFromName(string name);

		public abstract IEnumerable<AppPlatformAssetData> GetTradableAssets(string gameId);

		public abstract void RegisterGameLogic(GameLogicBase gamelogic);


		// generic event subscription
		public abstract void AddAnyEvent(string[] items, Action callback);

		public abstract AppPlatformSettings Settings { get; }

		public abstract string FormatCurrency(decimal currency, string currencyName);

		public abstract AppPlatformOptionBase GetOptionByOptionId(string gameId, string optionId);

		public abstract IAppConfig Config { get; }


		public abstract void CancelPosition(string gameId, AppPlatformPositionBase position);

		public abstract string CurrencyType { get; }

		public abstract void ApplicationPause(bool paused);

		public abstract void ApplicationQuit();

		public abstract string GetAssetResourceName(int assetId, int type);

		public abstract string CurrencySign { get; }

		public abstract string GetBaseUrl(string id);

		/// <summary>
		/// Returns nothing; the status is delivered only through callback, and the meaning of its
		/// two string arguments is set by the implementation.
		/// </summary>
		public abstract void QueryPositionStatus(string GameId,string positionId, Action<string,string> callback);

		public abstract void GetAuthKeyRequestForDeposit();
		public abstract void GetAuthKeyRequestForWithdrawal();

		public abstract void GetAuthKeyRequestForRegulation();

		public abstract void PreserveSession();

		public abstract IEnumerable<AppPlatformAssetData> GetAllAssets(string gameId);

		public abstract AppPlatformCountryObject GetCountry(string countryCode);

		public abstract AppPlatformStateItem[] GetStates(string countryCode);

		public abstract IEnumerable<AppFundData> FundItems { get; }

		public abstract AssetIndexData AssetIndex { get; }

		public abstract FaqData Faq { get; }

		public abstract string ApiBaseUrl { get; }
		public abstract string SessionID { get; }

		public abstract IEnumerable<AppPlatformCurrencyObject> Currencies { get; }


		public abstract string RegulationStatus { get; }

		public abstract IEnumerable<string> BlockedProducts { get; }

		public abstract void RefreshCustomerData();

		public abstract void SendClick( string productName,string direction, long assetId, string optionId);
        public abstract AppMyAccountDataObject MyAccountData { get; set; }

        public abstract void RegulationPhase(HttpEnabledConnection.PlatformRequest request);

        /// <summary>
        /// Like QueryPositionStatus, this hands its result to callback instead of returning it.
        /// </summary>
        public abstract void RequestStrategyAdvisor(HttpEnabledConnection.PlatformRequest request, Action<object> callback);

        #region Methods


        /// <summary>
        /// Logs the error's Id when one is set, otherwise its Message, and then notifies OnError
        /// subscribers; the log line is written even when nobody is subscribed.
        /// </summary>
        protected void RaiseError(PlatformErrorEventArgs args)
		{
			if(args.Id != null){
				GameLogger.DebugLog("error raise",args.Id);;
			}else{
				GameLogger.DebugLog("error raise",args.Message);;
			}
			if (this.OnError != null)
			{
				this.OnError(this, args);
			}
		}

		/// <summary>
		/// Each Raise method passes this connection as the sender and forwards args unchanged; the
		/// null check skips the call when there are no subscribers, because invoking a null
		/// delegate would throw.
		/// </summary>
		protected void RaiseLoggedOut(EventArgs args)
		{
			if (this.OnLoggedOut != null)
			{
				this.OnLoggedOut(this, args);
			}
		}

		protected void RaiseLoggedIn(PlatformLoggedInEventArgs args)
		{
			if (this.OnLoggedIn != null)
			{
				this.OnLoggedIn(this, args);
			}
		}

		protected void RaisePlatformReadyEvent(EventArgs args)
		{
			if (this.OnPlatformReady != null)
			{
				this.OnPlatformReady(this, args);
			}
		}

		/// <summary>
		/// Fires ConnectionFailed; unlike RaiseError, it logs nothing.
		/// </summary>
		protected void RaiseConnectionFailedEvent(EventArgs args){
			if (this.ConnectionFailed != null)
			{
				this.ConnectionFailed(this, args);
			}
		}

		/// <summary>
		/// OnLanguageChanging and OnLanguageChanged are separate events, so a derived class can
		/// notify before and after a language switch; the order depends entirely on the caller.
		/// </summary>
		protected void RaiseOnLanguageChanging(EventArgs args){
			if (this.OnLanguageChanging != null)
			{
				this.OnLanguageChanging(this, args);
			}
		}

		protected void RaiseInitializedEvent(EventArgs args)
		{
			if (this.OnInitialized != null)
			{
				this.OnInitialized(this, args);
			}
		}

		/// <summary>
		/// Carries AssetAvailableEventArgs to subscribers, while the tradable-asset refresh further
		/// down only signals with plain EventArgs.
		/// </summary>
		protected void RaiseAssetDataAvailableEvent(AssetAvailableEventArgs args){
			if(this.OnAssetDataAvailable != null){
				this.OnAssetDataAvailable(this,args);
			}
		}

		protected void RaisePositionResultEvent(PositionEventArgs args)
		{
			if (this.OnPositionResult != null)
			{
				this.OnPositionResult(this, args);
			}
		}

		protected void RaisePlatformActionResultEvent(ActionEventArgs args)
		{
			if (this.OnPlatformActionResult != null)
			{
				this.OnPlatformActionResult(this, args);
			}
		}

		protected void RaisePositionDataRefreshEvent(EventArgs args)
		{
			if (this.OnPositionDataRefresh != null)
			{
				this.OnPositionDataRefresh(this, args);
			}
		}

		protected void RaiseTradableAssetRefreshEvent(EventArgs args)
		{
			if (this.TradableAssetDataRefresh != null)
			{
				this.TradableAssetDataRefresh(this, args);
			}
		}

		/// <summary>
		/// Follows the same pattern as the other Raise methods, written without braces.
		/// </summary>
		protected void RaiseCurrencyChanged(EventArgs args)
		{
			if(this.CurrencyChanged != null)
				CurrencyChanged (this, args);
		}

		protected void RaiseLanguageChanged(EventArgs args)
		{
			if(this.OnLanguageChanged != null)
				OnLanguageChanged (this, args);
		}
		#endregion
	}
}
