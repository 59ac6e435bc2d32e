/*
 * Defines the client's whole link to the trading platform: lifecycle calls (Initialize, Login,
 * Logout, Update), trading requests (actions, positions, cancels, clicks, graph data), and read
 * access to customer, asset, option, position, language, currency, country and fund data. The
 * request methods return void, so callers learn outcomes from the events, or, for
 * QueryPositionStatus and RequestStrategyAdvisor, from the callbacks they pass. The IsInitilzied,
 * IsLoggedIn and IsPlatformReady flags sit beside the OnInitialized, OnLoggedIn and
 * OnPlatformReady events, and application pause and quit are forwarded here too.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IPlatformConnection {
		event EventHandler< PositionEventArgs > OnPositionResult;
		event EventHandler< ActionEventArgs > OnPlatformActionResult;
		event EventHandler< PlatformErrorEventArgs > OnError;
		event EventHandler< AssetAvailableEventArgs > OnAssetDataAvailable;
		event EventHandler< PlatformLoggedInEventArgs > OnLoggedIn;
		event EventHandler< EventArgs > OnLoggedOut;
		event EventHandler OnPositionDataRefresh;
		event EventHandler OnPlatformReady;
		event EventHandler OnInitialized;
		event EventHandler OnLanguageChanged;
		event EventHandler OnLanguageChanging;
		event EventHandler ConnectionFailed;
		event EventHandler TradableAssetDataRefresh;
		event EventHandler CurrencyChanged;
		event EventHandler OnRegulationStatusChanged;

		void Initialize();
		/// <summary>
		/// Login data is a free-form string dictionary, the same shape that ILoginInput.Login
		/// raises.
		/// </summary>
		void Login( Dictionary< string, string > loginData );
		void Logout();
		void TakeAction( TakePlatformActionBase action );
		void TakePosition( TakePositionActionBase position );
		/// <summary>
		/// Cancelling needs both the game id and the position object, not only a position id.
		/// </summary>
		void CancelPosition(string gameId, AppPlatformPositionBase position);
		/// <summary>
		/// SendClick takes the asset id as a long, while the asset lookups below take int ids.
		/// </summary>
		void SendClick( string productName, string direction, long assetId, string optionId );
		void GetGraphData( AppGraphDataRequest request );

		bool IsInitilzied { get; }
		bool IsLoggedIn { get; }
		bool IsPlatformReady { get; }

		void Update();

		IEnumerable< string > AssetTypes { get; }
		AppPlatformCustomerData CustomerData { get; }
		bool IsAssetFavorite( int assetID );
		void SetAssetFavorite( int assetID, bool isFavorite );
		IEnumerable< AppPlatformAssetData > GetAssetsOfType( string assetType );
		IEnumerable< string > SupportedLanguages { get; }
		/// <summary>
		/// One of only two settable properties here, the other being MyAccountData.
		/// </summary>
		String CurrentLanguage { get; set; }
		AppPlatformTerms PlatformLanguage { get; }

		IPlatformTime Time { get; }
		IPlatformStreamingAssetManager StreamingAssets { get; }
		/// <summary>
		/// Option and position lookups are scoped by a game id string, while asset lookups use
		/// integer ids, and GetAssetIdFromName maps a name to such an id.
		/// </summary>
		IEnumerable< AppPlatformOptionBase > GetOptionsForAsset( string gameId, int assetId );
		AppPlatformOptionBase GetOptionByOptionId( string gameId, string optionId );
		IEnumerable< AppPlatformPositionBase > GetPositionsByGameId( string gameId );
		AppPlatformAssetEntry GetAssetDataById( int assetId );
		int GetAssetIdFromName(string name);
		String LabelName { get; }
		IEnumerable< AppPlatformAssetData > GetTradableAssets( string gameId );
		IEnumerable< AppPlatformAssetData > GetAllAssets( string gameId );
		void RegisterGameLogic( GameLogicBase gamelogic );
		AppPlatformSettings Settings{ get; }
		void AddAnyEvent(string[] items, Action callback);
		String FormatCurrency (decimal currency, String currencyName);

		// the configuration file
		IAppConfig Config { get; }
		String CurrencyType{ get; }

		void ApplicationPause(bool paused);
		void ApplicationQuit();
		String GetAssetResourceName(int assetId, int type);

		String CurrencySign { get; }
		String GetBaseUrl( String id );

		/// <summary>
		/// Unlike the other requests, this one delivers its answer through a callback that takes
		/// two strings.
		/// </summary>
		void QueryPositionStatus(string GameId, string positionId, Action<string, string> callback);
		void GetAuthKeyRequestForDeposit();
		void GetAuthKeyRequestForWithdrawal();
		void GetAuthKeyRequestForRegulation();
		void PreserveSession();

		IEnumerable<AppPlatformCountryObject> Countries { get; }
		IEnumerable<AppPlatformCurrencyObject> Currencies { get; }
		AppPlatformCountryObject GetCountry( string countryCode );
		AppPlatformStateItem[] GetStates( string countryCode );
		IEnumerable<AppFundData> FundItems { get; }
		AssetIndexData AssetIndex { get; }
		FaqData Faq { get; }
		String ApiBaseUrl { get; }
		string SessionID { get; }
		string RegulationStatus { get; }
		IEnumerable<string> BlockedProducts { get; }
		void RefreshCustomerData();
		AppMyAccountDataObject MyAccountData{ get; set;}
		/// <summary>
		/// Both calls reuse HttpEnabledConnection's PlatformRequest type, and only the advisor call
		/// takes a callback.
		/// </summary>
		void RegulationPhase( HttpEnabledConnection.PlatformRequest request );
		void RequestStrategyAdvisor( HttpEnabledConnection.PlatformRequest request, Action<object> callback );
	}
}
