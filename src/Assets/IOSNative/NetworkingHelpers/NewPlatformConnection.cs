/*
 * Keeps the session with the platform's web service and the documents the app reads from it.
 * Initialize requests only the settings. When they arrive, SettingsArrived builds the config,
 * starts the streamer and requests the time, platform data, customer data and language documents.
 * Each document goes RequestItem or RefreshItem, then FetchItem, HttpRequest, ItemLoaded and the
 * JSON parse, then ItemArrived into mCache, whose per-key events drive the handlers set up in the
 * constructor. Actions go SendAction, CreateActionRequest, ActionResponse, ActionParsed, then
 * ActionDone, which applies their side effects and raises the result events. Update must run every
 * frame, because cache expiry checks and failure retries happen only there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using LitJson;

namespace AssemblyCSharp
{
	/**
	 * The platform connection. It carries only the URL of the platform settings; every other URL template comes
	 * from the settings (downloadSettings.ActionUrls / PlatformUrls through Config). The documents it keeps
	 * (settings, terms, countries, time, platform and customer data, asset index, FAQ) live in a PlatformCache
	 * and are fetched again when their attributes.ttl passes. Prices and the balance come from the streamer.
	*/
	public class NewPlatformConnection : JsonEnabledConnection
	{
		/// <summary>
		/// The one URL not taken from the settings: {0} is the trimmed base URL and {1} the
		/// language, filled in Initialize.
		/// </summary>
		const string SettingsUrl = "{0}/PlatformAjax/getJsonFile/PlatformSettings/{1}/PlatformSettings.json";
		/// <summary>
		/// The error text that, in a document, action or keep-alive answer, logs the customer out
		/// through SessionLost instead of being counted or retried.
		/// </summary>
		const string SessionLostError = "sessionLost";
		/// <summary>
		/// The cookie name read by SessionFromCookie and written by SessionID.
		/// </summary>
		const string SessionCookie = "PHPSESSID";
		/// <summary>
		/// With 3, a document's first and second consecutive failures each schedule a retry, and
		/// the third gives it up; arrival and RequestItem reset the count.
		/// </summary>
		const int MaxFailures = 3;

		/// <summary>
		/// A delayed call that Update runs once DateTime.UtcNow reaches At.
		/// </summary>
		class Retry
		{
			public DateTime At;
			public Action Run;
		}

		/// <summary>
		/// Carries the action and the errors found in the raw answer through JsonToObject's
		/// userData, so an action with ParseErrors gets both the parsed result and those errors.
		/// </summary>
		class ActionState
		{
			public TakePlatformActionBase Action;
			public string Errors;
		}

		readonly MonoBehaviour mApp;
		readonly string mBaseUrl;
		readonly PlatformCache mCache = new PlatformCache();
		readonly PlatformSynchronizedTime mTime = new PlatformSynchronizedTime();
		/// <summary>
		/// Registered game logics by GameName; every platform or customer data arrival refilters
		/// each of them.
		/// </summary>
		readonly Dictionary<string, GameLogicBase> mLogics = new Dictionary<string, GameLogicBase>();
		/// <summary>
		/// Consecutive failure counts per document, keyed by Key&lt;T&gt;().
		/// </summary>
		readonly Dictionary<string, int> mFailures = new Dictionary<string, int>();
		readonly List<Retry> mRetries = new List<Retry>();
		/// <summary>
		/// Position id to the action that took it in this session; CancelPosition reads its
		/// AllowCancel, and logout clears it.
		/// </summary>
		readonly Dictionary<string, TakePositionActionBase> mTakenPositions = new Dictionary<string, TakePositionActionBase>();
		/// <summary>
		/// Cards added and removed by payment actions, merged over the customer data's cards in
		/// FundItems until logout.
		/// </summary>
		readonly List<AppFundData> mAddedFunds = new List<AppFundData>();
		readonly HashSet<int> mRemovedFunds = new HashSet<int>();
		/// <summary>
		/// Keys of the language documents still awaited: always the terms, plus the asset index and
		/// FAQ when the config has them. Countries are checked separately by TryInitialize.
		/// </summary>
		readonly HashSet<string> mLanguagePending = new HashSet<string>();

		/// <summary>
		/// A plain AppConfig until the settings arrive and SettingsArrived replaces it with one
		/// built from their download and mobile settings.
		/// </summary>
		IAppConfig mConfig = new AppConfig();
		FrameWorkStreamingAssetManager mStreaming;
		string mLanguage;
		bool mInitialized;
		bool mPlatformReady;
		bool mLoggedIn;
		bool mLoginPending;
		bool mConnectionFailed;
		string mSpotSession;
		string mLastCurrency;
		string mRegulationStatus;
		/// <summary>
		/// The last PositionsSeen signature. Logout sets it to null, which differs from every
		/// string including the empty one, so the next customer data always raises a position
		/// refresh.
		/// </summary>
		string mPositionsSeen;
		AppMyAccountDataObject mMyAccountData;
		/// <summary>
		/// Set when the time URL is built at fetch time, so the round trip passed to mTime covers
		/// the whole request.
		/// </summary>
		DateTime mTimeRequested;

		public NewPlatformConnection(MonoBehaviour app, string baseUrl) : base(app)
		{
			mApp = app;
			mBaseUrl = baseUrl.TrimEnd('/');
			// Links each document key to the step that reacts to it. Settings start everything
			// else, countries may complete initialization, terms, index and FAQ count down the
			// language, and time, platform and customer data each have a handler.
			mCache.AddAnyEvent(new string[] { Key<AppPlatformSettings>() }, SettingsArrived);
			mCache.AddAnyEvent(new string[] { Key<AppPlatformCountires>() }, TryInitialize);
			mCache.AddAnyEvent(new string[] { Key<AppPlatformTerms>() }, () => LanguageItemDone(Key<AppPlatformTerms>()));
			mCache.AddAnyEvent(new string[] { Key<AssetIndexData>() }, () => LanguageItemDone(Key<AssetIndexData>()));
			mCache.AddAnyEvent(new string[] { Key<FaqData>() }, () => LanguageItemDone(Key<FaqData>()));
			mCache.AddAnyEvent(new string[] { Key<AppPlatformTimeData>() }, TimeArrived);
			mCache.AddAnyEvent(new string[] { Key<AppPlatformData>() }, PlatformDataArrived);
			mCache.AddAnyEvent(new string[] { Key<AppPlatformCustomerData>() }, CustomerDataArrived);
		}

		public override event EventHandler OnRegulationStatusChanged;

		// the session of the logged in customer
		public string SpotSession { get { return mSpotSession; } }

		/// <summary>
		/// Returns a new executer on each call.
		/// </summary>
		public override IThreadExecuter GetThreadExecuter()
		{
			return new ThreadPoolExecuter();
		}

		// a streamed asset learns what the platform knows of it
		public void StreamingAssetCreated(GameStreamingAsset asset)
		{
			// Only sets MinExpiryTime when the platform data lists the asset and gives the value;
			// otherwise the asset keeps its own.
			AppPlatformAssetEntry entry = GetAssetDataById(asset.AssetIntId);
			if (entry != null && entry.AssetData.minSixtySecondsExpiry.HasValue)
			{
				asset.MinExpiryTime = entry.AssetData.minSixtySecondsExpiry.Value;
			}
		}

		#region life

		/// <summary>
		/// Clears the cache, retries, failure counts and ready flags, but not the login state or a
		/// language already chosen. Only the settings are requested here; every other document
		/// follows from SettingsArrived.
		/// </summary>
		public override void Initialize()
		{
			mCache.Reset();
			mRetries.Clear();
			mFailures.Clear();
			mInitialized = false;
			mPlatformReady = false;
			mConnectionFailed = false;
			mLanguagePending.Clear();
			if (mLanguage == null)
			{
				mLanguage = BuildInfo.GetLangInfo();
			}
			// The URL is a lambda evaluated at each fetch, so a retry uses the language current at
			// that moment.
			RequestItem<AppPlatformSettings>(() => string.Format(SettingsUrl, mBaseUrl, mLanguage), true);
		}

		/// <summary>
		/// Order: the base update, then the streamer, then cache expiry against platform time, then
		/// the due retries measured on the local clock.
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (mStreaming != null)
			{
				mStreaming.Update();
			}
			mCache.CheckUpdateAll(Time.UtcNow);
			DateTime now = DateTime.UtcNow;
			// ToList takes a snapshot so retries can be removed from mRetries, and new ones added,
			// while the due ones run.
			foreach (Retry retry in mRetries.Where(r => r.At <= now).ToList())
			{
				mRetries.Remove(retry);
				retry.Run();
			}
		}

		/// <summary>
		/// The previous language is captured first. Language content reloads only before
		/// initialization or when the settings name a different current language, e.g. the settings
		/// switching "en" to "de".
		/// </summary>
		void SettingsArrived()
		{
			AppPlatformSettings settings = Settings;
			string language = mLanguage;
			mConfig = new AppDownloadConfig(settings.downloadSettings, settings.mobileSettings);
			if (settings.languages != null && settings.languages.Current != null)
			{
				mLanguage = settings.languages.Current;
			}
			// Records the currency without raising an event, so CheckCurrency later reports only
			// real changes from this starting point.
			mLastCurrency = CurrencyType;
			StartStreamer(settings);
			// RefreshItem keeps any time or platform data already cached until the new copy
			// arrives.
			RefreshItem<AppPlatformTimeData>(() => { mTimeRequested = DateTime.UtcNow; return FormatPlatformUrl("Time"); }, true);
			RefreshItem<AppPlatformData>(() => FormatPlatformUrl("PlatformData"), true);
			if (mLoggedIn)
			{
				RefreshItem<AppPlatformCustomerData>(CustomerDataUrl, true);
			}
			if (!mInitialized || mLanguage != language)
			{
				LoadLanguageContent();
			}
		}

		/// <summary>
		/// Starts the streamer at most once, and only when the app is a PrivotiaApplicationBase.
		/// The URL is spotstreamer.url if set, else settings.StreamerUrl, else Config.StreamerUrl.
		/// </summary>
		void StartStreamer(AppPlatformSettings settings)
		{
			PrivotiaApplicationBase app = mApp as PrivotiaApplicationBase;
			if (mStreaming != null || app == null)
			{
				return;
			}
			string url = settings.spotstreamer != null && settings.spotstreamer.url != null ? settings.spotstreamer.url : settings.StreamerUrl;
			mStreaming = new FrameWorkStreamingAssetManager(app, this, url ?? Config.StreamerUrl, Time);
			mStreaming.SetLabelName(LabelName);
			mStreaming.Start();
		}

		// initialized once the settings, the countries and the language's documents are in
		void TryInitialize()
		{
			if (mInitialized || Settings == null || mCache.GetCacheItem<AppPlatformCountires>() == null || mLanguagePending.Count > 0)
			{
				return;
			}
			// The flag is set first so the events below cannot run this again. Initialized comes
			// before LanguageChanged, then readiness is checked.
			mInitialized = true;
			RaiseInitializedEvent(EventArgs.Empty);
			RaiseLanguageChanged(EventArgs.Empty);
			CheckReady();
		}

		/// <summary>
		/// Ignores answers without serverTime. Missing zone data defaults to offset 0 and "GMT".
		/// Example: requested at 10:00:00.0 and arrived at 10:00:00.4, the round trip passed is 0.4
		/// s.
		/// </summary>
		void TimeArrived()
		{
			AppPlatformTimeData data = mCache.GetCacheItem<AppPlatformTimeData>();
			if (data.data == null || data.data.time == null || !data.data.time.serverTime.HasValue)
			{
				return;
			}
			AppPlatformServerTimeData time = data.data.time;
			DateTime now = DateTime.UtcNow;
			mTime.SetQuery(DateTimeOffset.FromUnixTimeSeconds(time.serverTime.Value).UtcDateTime, now, now - mTimeRequested,
				TimeSpan.FromSeconds(time.timeZoneOffset ?? 0), time.timeZone ?? "GMT");
		}

		void PlatformDataArrived()
		{
			// Refilters options and positions of every registered logic against the new platform
			// data before raising the tradable asset refresh.
			AppPlatformData platform = mCache.GetCacheItem<AppPlatformData>();
			foreach (GameLogicBase logic in mLogics.Values)
			{
				logic.OptionFilter.FilterOptions(platform);
				logic.PositionFilter.FilterPositions(this, platform, CustomerData);
			}
			RaiseTradableAssetRefreshEvent(EventArgs.Empty);
			CheckReady();
		}

		void CustomerDataArrived()
		{
			AppPlatformData platform = mCache.GetCacheItem<AppPlatformData>();
			AppPlatformCustomerData customer = CustomerData;
			// CustomerData is null whenever logged out, so an answer arriving after logout is
			// dropped here.
			if (customer == null)
			{
				return;
			}
			if (platform != null)
			{
				foreach (GameLogicBase logic in mLogics.Values)
				{
					logic.PositionFilter.FilterPositions(this, platform, customer);
				}
			}
			AppPlatfromCustomerSpecificData specific = customer.GetSpeicificData();
			if (mStreaming != null && specific != null && specific.id.HasValue)
			{
				// The streamer's balance follows this label and customer id; logout resets it with
				// SetBalanceSource(null, 0).
				mStreaming.SetBalanceSource(LabelName, (int)specific.id.Value);
			}
			// The LoggedIn event waits for the first customer data after a login, not the login
			// answer, and mLoginPending makes it fire once per login.
			if (mLoginPending)
			{
				mLoginPending = false;
				RaiseLoggedIn(new PlatformLoggedInEventArgs());
			}
			CheckCurrency();
			// the position lists are rebuilt when the positions changed (taken, settled, sold, rolled over...), not on every answer
			string seen = PositionsSeen(customer.data);
			if (seen != mPositionsSeen)
			{
				mPositionsSeen = seen;
				RaisePositionDataRefreshEvent(EventArgs.Empty);
			}
			CheckReady();
		}

		/// <summary>
		/// A signature of the fields that count as a position change. Example: binary position 5 on
		/// option 7 for 100 with status "open" gives "5/7/100/open", and the entries are joined
		/// with ";". Changes to other fields raise no refresh.
		/// </summary>
		static string PositionsSeen(AppPlatformCustomerInnerData data)
		{
			if (data == null)
			{
				return string.Empty;
			}
			return string.Join(";", (data.binaryPositions ?? new AppBinaryPlatformPosition[0]).Select(p => p.id + "/" + p.optionId + "/" + p.amount + "/" + p.status)
				.Concat((data.sixtySecondsPositions ?? new App60SecPositionData[0]).Select(p => p.id + "/" + p.status))
				.Concat((data.forexPositions ?? new AppPlatfromForexPosition[0]).Select(p => p.id + "/" + p.investment + "/" + p.takeProfit)));
		}

		/// <summary>
		/// Platform ready fires once after initialization, when platform data is cached and, if
		/// logged in, customer data too. Only Initialize clears the flag; logout does not.
		/// </summary>
		void CheckReady()
		{
			if (mPlatformReady || !mInitialized || mCache.GetCacheItem<AppPlatformData>() == null || (mLoggedIn && CustomerData == null))
			{
				return;
			}
			mPlatformReady = true;
			RaisePlatformReadyEvent(EventArgs.Empty);
		}

		/// <summary>
		/// Compares the effective currency (customer, then settings default, then config default),
		/// so logging in or out can raise a change too.
		/// </summary>
		void CheckCurrency()
		{
			string currency = CurrencyType;
			if (currency != mLastCurrency)
			{
				mLastCurrency = currency;
				RaiseCurrencyChanged(EventArgs.Empty);
			}
		}

		// the documents in the current language: terms, countries, asset index, FAQ; then the regulation lists
		void LoadLanguageContent()
		{
			// Countries are requested but not put in the pending set, because TryInitialize checks
			// for them directly. The asset index and FAQ are requested as not required, so giving
			// up on them counts as done.
			mLanguagePending.Clear();
			mLanguagePending.Add(Key<AppPlatformTerms>());
			RequestItem<AppPlatformTerms>(() => FormatPlatformUrl("Terms", mLanguage), true);
			RequestItem<AppPlatformCountires>(() => FormatPlatformUrl("Countries", mLanguage), true);
			if (Config.HasAssetIndex)
			{
				mLanguagePending.Add(Key<AssetIndexData>());
				RequestItem<AssetIndexData>(() => Config.GetAssetIndexUrl(mLanguage), false);
			}
			if (Config.HasFaq)
			{
				mLanguagePending.Add(Key<FaqData>());
				RequestItem<FaqData>(() => Config.GetFaqUrl(mLanguage), false);
			}
			// My-account data is fetched outside the cache, so it has no retry or expiry and
			// nothing waits for it.
			string url = FormatPlatformUrl("MyAccountData", mLanguage);
			if (url != null)
			{
				HttpRequest(new PlatformRequest(url, false), null, MyAccountDataArrived, null);
			}
		}

		// the language is loaded when its documents are in (or given up): the first time it completes the initialization
		void LanguageItemDone(string key)
		{
			// Remove is false for a key that is not pending, such as a later expiry refetch, so
			// late arrivals raise nothing. Example: with terms and FAQ pending, the terms arrive
			// and the count is 1, so nothing happens; the FAQ then completes the language.
			if (!mLanguagePending.Remove(key) || mLanguagePending.Count > 0)
			{
				return;
			}
			if (mInitialized)
			{
				RaiseLanguageChanged(EventArgs.Empty);
			}
			else
			{
				TryInitialize();
			}
		}

		void MyAccountDataArrived(object state)
		{
			ParseJsonTaskState parsed = (ParseJsonTaskState)state;
			// A failed answer keeps the previous my-account data, and so does a parse error, which
			// is only logged.
			if (parsed.errors != null)
			{
				return;
			}
			AppMyAccountDataObject data = new AppMyAccountDataObject();
			try
			{
				data.SetMyAccountDataObject(parsed.text);
				mMyAccountData = data;
			}
			catch (Exception e)
			{
				GameLogger.ErrorLog("my account data " + e.Message);
			}
		}

		/// <summary>
		/// Stops the streamer on pause. On resume it restarts it and refreshes customer data, which
		/// does nothing when logged out.
		/// </summary>
		public override void ApplicationPause(bool paused)
		{
			if (mStreaming == null)
			{
				return;
			}
			if (paused)
			{
				mStreaming.End();
			}
			else
			{
				mStreaming.Start();
				RefreshCustomerData();
			}
		}

		public override void ApplicationQuit()
		{
			if (mStreaming != null)
			{
				mStreaming.End();
			}
		}

		#endregion

		#region cached documents

		/// <summary>
		/// The type's full name keys the cache, failure counts and language set. ItemArrived uses
		/// the runtime type name, which matches because items are built as exactly T.
		/// </summary>
		static string Key<T>()
		{
			return typeof(T).FullName;
		}

		// (re)requests a document from the start: until it arrives the cache has none
		void RequestItem<T>(Func<string> url, bool required) where T : class, ICacheItem, IJsonParsable, new()
		{
			// Resetting the count gives a fresh request the full number of tries. The cache's
			// token is passed on to ItemArrived or ItemFailed with the answer.
			mFailures.Remove(Key<T>());
			mCache.RequestCacheItem<T>(token => FetchItem<T>(url, required, token), null);
		}

		// fetches a document again, keeping the one there is until the new one arrives
		void RefreshItem<T>(Func<string> url, bool required) where T : class, ICacheItem, IJsonParsable, new()
		{
			// When the cache does not reattempt (it returns false), the document is requested from
			// the start instead.
			if (!mCache.ReattemptCacheItem<T>())
			{
				RequestItem<T>(url, required);
			}
		}

		void FetchItem<T>(Func<string> url, bool required, object token) where T : class, ICacheItem, IJsonParsable, new()
		{
			string u = url();
			// A null URL means the settings lack the template. The failure is posted rather than
			// called directly, so it takes the same later path as a failed request and counts
			// toward the limit.
			if (u == null)
			{
				Post(s => ItemFailed<T>(required, token, "errorOperationFailed"), null);
				return;
			}
			HttpRequest(new PlatformRequest(u, false), null, s => ItemLoaded<T>(required, token, (ParseJsonTaskState)s), null);
		}

		void ItemLoaded<T>(bool required, object token, ParseJsonTaskState state) where T : class, ICacheItem, IJsonParsable, new()
		{
			// A transport error wins; otherwise the document itself is checked for a reported
			// failure.
			string errors = state.errors ?? DocumentError(state.data);
			if (errors != null)
			{
				ItemFailed<T>(required, token, errors);
				return;
			}
			// Terms are built straight from the JSON rather than parsed property by property.
			if (typeof(T) == typeof(AppPlatformTerms))
			{
				ItemArrived(new AppPlatformTerms(state.data), token);
				return;
			}
			JsonToObject(new T(), state.data, s =>
			{
				JsonToObjectTaskState parsed = (JsonToObjectTaskState)s;
				if (parsed.errors != null)
				{
					ItemFailed<T>(required, token, parsed.errors);
				}
				else
				{
					ItemArrived((T)parsed.toObject, token);
				}
			}, null);
		}

		void ItemArrived(ICacheItem item, object token)
		{
			mFailures.Remove(item.GetType().FullName);
			mCache.SetCacheItem(item, null, token);
		}

		// tries again after Config.AssetRetryTime; a required document that keeps failing fails the connection
		void ItemFailed<T>(bool required, object token, string errors) where T : class, ICacheItem, IJsonParsable, new()
		{
			GameLogger.DebugLog("request failed " + Key<T>(), errors);
			// A lost session logs out without counting a failure or scheduling a retry.
			if (errors == SessionLostError)
			{
				SessionLost();
				return;
			}
			int failures;
			mFailures.TryGetValue(Key<T>(), out failures);
			mFailures[Key<T>()] = ++failures;
			if (failures >= MaxFailures)
			{
				// given up: the entry stays in progress, so it is not fetched again before the next Initialize
				if (required && !mConnectionFailed)
				{
					mConnectionFailed = true;
					RaiseConnectionFailedEvent(EventArgs.Empty);
				}
				// A given-up optional document counts as done, so a missing FAQ or asset index
				// cannot hold back initialization; LanguageItemDone ignores keys that are not
				// pending.
				if (!required)
				{
					LanguageItemDone(Key<T>());
				}
				return;
			}
			Retry retry = new Retry();
			retry.At = DateTime.UtcNow.AddSeconds(Config.AssetRetryTime);
			// The retry goes back through the cache with the same token rather than calling
			// FetchItem directly, and reattempts only when the cache's ConnectionFailed result is
			// not negative.
			retry.Run = () =>
			{
				if (mCache.ConnectionFailed<T>(token) >= 0)
				{
					mCache.ReattemptCacheItem<T>();
				}
			};
			mRetries.Add(retry);
		}

		// a document reports its failure as {"isValid":"false","data":"<term>"}
		static string DocumentError(JsonData data)
		{
			if (data == null)
			{
				return "errorNetworkError";
			}
			// A bare JSON string answer is itself taken as the error term.
			if (data.IsString)
			{
				return (string)data;
			}
			// Only the string "false" counts: a JSON boolean false is not a string, so StringValue
			// gives null and the document is accepted.
			if (data.IsObject && StringValue(data, "isValid") == "false")
			{
				return StringValue(data, "data") ?? "errorOperationFailed";
			}
			return null;
		}

		/// <summary>
		/// Null unless the key holds a JSON string, so numbers and booleans read as null.
		/// </summary>
		static string StringValue(JsonData data, string key)
		{
			JsonData value;
			if (data == null || !data.IsObject || !data.AsDictionary().TryGetValue(key, out value) || value == null || !value.IsString)
			{
				return null;
			}
			return (string)value;
		}

		/// <summary>
		/// The template comes from the settings' platform URLs. {0} is the base URL and the given
		/// args fill {1} onward, formatted in the invariant culture. A missing template gives null,
		/// which every caller treats as unavailable.
		/// </summary>
		string FormatPlatformUrl(string name, params object[] args)
		{
			string template = GetBaseUrl(name);
			if (template == null)
			{
				return null;
			}
			return string.Format(CultureInfo.InvariantCulture, template, new object[] { mBaseUrl }.Concat(args).ToArray());
		}

		string CustomerDataUrl()
		{
			// Reading SessionID may create and store a new session cookie.
			return FormatPlatformUrl("CustomerData", SessionID);
		}

		#endregion

		#region session

		public override void Login(Dictionary<string, string> loginData)
		{
			string url = FormatPlatformUrl("Login");
			if (url == null)
			{
				// Unlike most paths, a missing login URL reports its error immediately rather than
				// after a request.
				RaiseError(new PlatformErrorEventArgs("errorNetworkError", "no login url"));
				return;
			}
			PlatformRequest request = new PlatformRequest(url, false);
			foreach (KeyValuePair<string, string> pair in loginData)
			{
				request.AddField(pair.Key, pair.Value);
			}
			HttpRequest(request, null, LoginResponse, null);
		}

		void LoginResponse(object state)
		{
			ParseJsonTaskState parsed = (ParseJsonTaskState)state;
			// The raw JSON is checked first. The parsed login response must then also pass
			// IsValid.
			string errors = parsed.errors ?? ActionError(parsed.data);
			if (errors != null)
			{
				RaiseError(new PlatformErrorEventArgs(errors, errors));
				return;
			}
			JsonToObject(new PlatformLoginResponse(), parsed.data, s =>
			{
				JsonToObjectTaskState login = (JsonToObjectTaskState)s;
				PlatformLoginResponse response = (PlatformLoginResponse)login.toObject;
				if (login.errors != null || !response.IsValid())
				{
					RaiseError(new PlatformErrorEventArgs(login.errors ?? "errorLoginFailed", response.ValidToString()));
					return;
				}
				// The session id is read as a string from the raw answer; when absent, LoggedIn
				// falls back to the cookie.
				LoggedIn(StringValue(parsed.data, "sessionId"));
			}, null);
		}

		// the session is the customer's from now on (a login, or an account just opened)
		void LoggedIn(string session)
		{
			// The logged-in state is set at once so CustomerData and CustomerDataUrl work for the
			// request below.
			mSpotSession = session ?? SessionFromCookie();
			mLoggedIn = true;
			mLoginPending = true;
			RequestItem<AppPlatformCustomerData>(CustomerDataUrl, true);
		}

		public override void Logout()
		{
			string url = FormatPlatformUrl("Logout");
			if (url != null)
			{
				PlatformRequest request = new PlatformRequest(url, false);
				request.AddField("logout", "1");
				HttpRequest(request, null, s => { }, null);
			}
			LoggedOut(EventArgs.Empty);
		}

		void SessionLost()
		{
			// Only a logged-in connection logs out, so several sessionLost answers cause one
			// logout.
			if (mLoggedIn)
			{
				LoggedOut(new EventArg<string>(SessionLostError));
			}
		}

		/// <summary>
		/// Customer data, fund edits, taken positions and filters are cleared before the events.
		/// RaiseLoggedOut comes before CheckCurrency, which then falls back to the settings or
		/// config currency, and the position refresh is last.
		/// </summary>
		void LoggedOut(EventArgs args)
		{
			mLoggedIn = false;
			mLoginPending = false;
			mSpotSession = null;
			mCache.RemoveCacheItem<AppPlatformCustomerData>();
			mAddedFunds.Clear();
			mRemovedFunds.Clear();
			mTakenPositions.Clear();
			mPositionsSeen = null;
			foreach (GameLogicBase logic in mLogics.Values)
			{
				logic.PositionFilter.Clear();
				logic.PositionFilter.ClearCache();
			}
			if (mStreaming != null)
			{
				mStreaming.SetBalanceSource(null, 0);
			}
			RaiseLoggedOut(args);
			CheckCurrency();
			RaisePositionDataRefreshEvent(EventArgs.Empty);
		}

		public override void PreserveSession()
		{
			string url = FormatPlatformUrl("KeepAlive");
			if (url == null)
			{
				return;
			}
			// The timestamp is taken when the keep-alive is sent, not when it is answered, and
			// only if there is a keep-alive URL.
			PrivotiaApplicationBase.LastTimeSessionPreserved = UnityEngine.Time.realtimeSinceStartup;
			HttpRequest(new PlatformRequest(url, false), null, s =>
			{
				ParseJsonTaskState parsed = (ParseJsonTaskState)s;
				if ((parsed.errors ?? ActionError(parsed.data)) == SessionLostError)
				{
					SessionLost();
				}
			}, null);
		}

		string SessionFromCookie()
		{
			// Looks up the session cookie that the shared cookie store holds for the base URL.
			Cookie cookie = Spot.Http.Request.Cookies.GetCookies(new Uri(mBaseUrl))[SessionCookie];
			return cookie != null ? cookie.Value : null;
		}

		// the session of the customer, or the one the platform gave, or one made here for the platform to adopt (captcha)
		public override string SessionID
		{
			get
			{
				string session = mSpotSession ?? SessionFromCookie();
				if (session == null)
				{
					// "N" gives 32 hex digits without hyphens. Storing it as the cookie makes
					// later reads return the same value through SessionFromCookie.
					session = Guid.NewGuid().ToString("N");
					Spot.Http.Request.Cookies.Add(new Uri(mBaseUrl), new Cookie(SessionCookie, session, "/"));
				}
				return session;
			}
		}

		public override string ApiBaseUrl { get { return mBaseUrl; } }

		public override bool IsInitilzied { get { return mInitialized; } }

		public override bool IsLoggedIn { get { return mLoggedIn; } }

		public override bool IsPlatformReady { get { return mPlatformReady; } }

		public override void RefreshCustomerData()
		{
			if (mLoggedIn)
			{
				RefreshItem<AppPlatformCustomerData>(CustomerDataUrl, true);
			}
		}

		#endregion

		#region actions

		public override void TakeAction(TakePlatformActionBase action)
		{
			SendAction(action);
		}

		public override void TakePosition(TakePositionActionBase action)
		{
			SendAction(action);
		}

		void SendAction(TakePlatformActionBase action)
		{
			// An invalid or unbuildable action still completes: ActionDone runs later with
			// "errorOperationFailed", so ProccessResponse and OnDone are each called once.
			PlatformRequest request = action.IsValid ? CreateActionRequest(action) : null;
			if (request == null)
			{
				Post(s => ActionDone(action, null, "errorOperationFailed"), null);
				return;
			}
			HttpRequest(request, null, ActionResponse, action);
		}

		PlatformRequest CreateActionRequest(TakePlatformActionBase action)
		{
			// The template is looked up by the action's ActionName, and the action fills it in. An
			// empty result, or a POST whose FillPostForm returns false, drops the request.
			string template = Config.GetActionUrl(action.ActionName);
			string url = template != null ? action.FormatUrl(mBaseUrl, template, this) : null;
			if (string.IsNullOrEmpty(url))
			{
				return null;
			}
			PlatformRequest request = new PlatformRequest(url, action.ForceSecure, action.ForceValidation);
			if (request.Url.Length == 0 || (action.IsPost && !action.FillPostForm(request, this)))
			{
				return null;
			}
			return request;
		}

		void ActionResponse(object state)
		{
			ParseJsonTaskState parsed = (ParseJsonTaskState)state;
			TakePlatformActionBase action = (TakePlatformActionBase)parsed.userData;
			string errors = parsed.errors ?? ActionError(parsed.data);
			// Bare strings and empty answers are never parsed, even for actions with ParseErrors.
			// Example: {"status":"false","errors":["errorX"]} gives a null result and "errorX"
			// unless ParseErrors is set, in which case the answer is parsed and "errorX" passed
			// along.
			if (parsed.data == null || parsed.data.IsString || (errors != null && !action.ParseErrors))
			{
				ActionDone(action, null, errors ?? "errorNetworkError");
				return;
			}
			ActionState actionState = new ActionState();
			actionState.Action = action;
			actionState.Errors = errors;
			JsonToObject(action.CreateResponseObject(), parsed.data, ActionParsed, actionState);
		}

		void ActionParsed(object state)
		{
			JsonToObjectTaskState parsed = (JsonToObjectTaskState)state;
			ActionState actionState = (ActionState)parsed.userData;
			// A parse error replaces any earlier errors and leaves the result null.
			if (parsed.errors != null)
			{
				ActionDone(actionState.Action, null, parsed.errors);
				return;
			}
			ActionDone(actionState.Action, parsed.toObject, actionState.Errors);
		}

		/// <summary>
		/// Order matters: the session check, the GameId stamp, ProccessResponse, then the fund,
		/// customer-detail, account and position bookkeeping, then the refresh and result events,
		/// and OnDone last.
		/// </summary>
		void ActionDone(TakePlatformActionBase action, object result, string errors)
		{
			if (errors == SessionLostError)
			{
				SessionLost();
			}
			AppPositionResultBase positionResult = result as AppPositionResultBase;
			if (positionResult != null)
			{
				positionResult.GameId = action.PlatformName;
			}
			bool changed = action.ProccessResponse(result, errors);
			IPaymentMethodCacheAction funds = action as IPaymentMethodCacheAction;
			if (funds != null)
			{
				mAddedFunds.AddRange(funds.AddedFunds);
				mRemovedFunds.UnionWith(funds.RemovedFundIds);
			}
			EditCustomerDetailsAction details = action as EditCustomerDetailsAction;
			AppPlatfromCustomerSpecificData customer = CustomerData != null ? CustomerData.GetSpeicificData() : null;
			// Successful detail edits are copied into the cached customer data, so they show
			// before the next customer data arrives.
			if (details != null && details.Data.IsSucceful && customer != null)
			{
				customer.SetAsCache(details.Data.Email, details.Data.FirstName, details.Data.LastName, details.Data.Phone, details.Data.CountryCode);
			}
			ICreateAccountAction created = action as ICreateAccountAction;
			// A successful account creation logs in with the session the platform set as a cookie.
			if (created != null && errors == null && created.CustomerId.HasValue && !mLoggedIn)
			{
				LoggedIn(null);
			}
			TakePositionActionBase positionAction = action as TakePositionActionBase;
			if (positionAction != null)
			{
				AppPlatformPositionBase position = errors == null && positionResult != null ? positionAction.PositionFromResult(positionResult) : null;
				// Only positions with an id are remembered for cancelling. The position event is
				// raised even on failure, with a null position.
				if (position != null && position.PositionIdString != null)
				{
					mTakenPositions[position.PositionIdString] = positionAction;
				}
				RaisePositionResultEvent(new PositionEventArgs(errors, positionAction, positionResult, position));
			}
			if (changed)
			{
				RefreshCustomerData();
			}
			RaisePlatformActionResultEvent(new ActionEventArgs(errors, action, result));
			action.OnDone();
		}

		// an answer fails when it is a bare string, says status/isValid "false", or carries errors
		static string ActionError(JsonData data)
		{
			if (data == null)
			{
				return "errorNetworkError";
			}
			if (data.IsString)
			{
				return (string)data;
			}
			if (!data.IsObject)
			{
				return null;
			}
			JsonData errors;
			data.AsDictionary().TryGetValue("errors", out errors);
			string error = FirstString(errors);
			bool failed = StringValue(data, "status") == "false" || StringValue(data, "isValid") == "false";
			if (error == null && !failed)
			{
				return null;
			}
			// Fallback order: first error string, then "result", then "data", then the generic
			// term. Example: {"status":"false","result":"errorY"} gives "errorY", and
			// {"errors":["","errorZ"]} gives "errorZ".
			return error ?? StringValue(data, "result") ?? StringValue(data, "data") ?? "errorOperationFailed";
		}

		// a string, or the first string inside an array or object; "" and "false" mean no error
		static string FirstString(JsonData data)
		{
			if (data == null)
			{
				return null;
			}
			if (data.IsString)
			{
				string text = (string)data;
				return text.Length == 0 || text == "false" ? null : text;
			}
			if (data.IsArray || data.IsObject)
			{
				foreach (JsonData item in data)
				{
					string text = FirstString(item);
					if (text != null)
					{
						return text;
					}
				}
			}
			return null;
		}

		public override void CancelPosition(string gameId, AppPlatformPositionBase position)
		{
			TakePositionActionBase taken;
			string url = FormatPlatformUrl("CancelPosition");
			// Returns silently when there is no URL or position, or when the action that took the
			// position disallows cancelling. Positions not taken in this session are not checked.
			if (url == null || position == null || (mTakenPositions.TryGetValue(position.PositionIdString, out taken) && !taken.AllowCancel))
			{
				return;
			}
			PlatformRequest request = new PlatformRequest(url, false);
			request.AddField("positionId", position.PositionIdString);
			request.AddField("productName", gameId);
			HttpRequest(request, null, s =>
			{
				ParseJsonTaskState parsed = (ParseJsonTaskState)s;
				string errors = parsed.errors ?? ActionError(parsed.data);
				if (errors != null)
				{
					RaiseError(new PlatformErrorEventArgs(errors, "cancel position " + position.PositionIdString));
					return;
				}
				GameLogicBase logic;
				if (mLogics.TryGetValue(gameId, out logic))
				{
					// The position is removed from the logic's filter at once, ahead of the
					// customer data refresh.
					logic.PositionFilter.RemovePosition(position.PositionIdString);
				}
				mTakenPositions.Remove(position.PositionIdString);
				RefreshCustomerData();
				RaisePositionDataRefreshEvent(new SimpleEventArgs("Canceled"));
			}, null);
		}

		public override void SendClick(string productName, string direction, long assetId, string optionId)
		{
			string url = FormatPlatformUrl("SendClick");
			if (url == null)
			{
				return;
			}
			PlatformRequest request = new PlatformRequest(url, false);
			request.AddField("productName", productName);
			request.AddField("direction", direction);
			request.AddField("assetId", assetId.ToString(CultureInfo.InvariantCulture));
			request.AddField("optionId", optionId);
			// Fire and forget: the answer is ignored.
			HttpRequest(request, null, s => { }, null);
		}

		public override void QueryPositionStatus(string GameId, string positionId, Action<string, string> callback)
		{
			// The callback runs exactly once: with null when there is no URL or the answer failed,
			// otherwise with the "result" string, which is null if not a string.
			string url = FormatPlatformUrl("PositionStatus", GameId, positionId);
			if (url == null)
			{
				callback(positionId, null);
				return;
			}
			HttpRequest(new PlatformRequest(url, false), null, s =>
			{
				ParseJsonTaskState parsed = (ParseJsonTaskState)s;
				bool failed = parsed.errors != null || ActionError(parsed.data) != null;
				callback(positionId, failed ? null : StringValue(parsed.data, "result"));
			}, null);
		}

		public override void GetAuthKeyRequestForDeposit()
		{
			RedirectWithAuthKey("deposit", Config.DepositRedirectAutoLoginURL);
		}

		public override void GetAuthKeyRequestForWithdrawal()
		{
			RedirectWithAuthKey("withdrawal", Config.WithdrawalRedirectAutoLoginURL);
		}

		public override void GetAuthKeyRequestForRegulation()
		{
			RedirectWithAuthKey("regulation", Config.RegulationRedirectAutoLoginURL);
		}

		// opens the page with a one-time key that logs the customer in there: {0} key, {1} customer id, {2} language
		void RedirectWithAuthKey(string kind, string redirect)
		{
			string url = FormatPlatformUrl("AuthKey", kind);
			AppPlatfromCustomerSpecificData customer = CustomerData != null ? CustomerData.GetSpeicificData() : null;
			// Silently does nothing without the key URL, the redirect template or customer data.
			if (url == null || redirect == null || customer == null)
			{
				return;
			}
			HttpRequest(new PlatformRequest(url, false), null, s =>
			{
				ParseJsonTaskState parsed = (ParseJsonTaskState)s;
				string key = parsed.errors == null && ActionError(parsed.data) == null ? StringValue(parsed.data, "result") : null;
				if (key == null)
				{
					RaiseError(new PlatformErrorEventArgs("errorOperationFailed", "auth key " + kind));
					return;
				}
				Application.OpenURL(string.Format(redirect, Uri.EscapeDataString(key), customer.id, mLanguage));
			}, null);
		}

		public override void RegulationPhase(PlatformRequest request)
		{
			HttpRequest(request, null, s =>
			{
				// The raw answer text becomes the status, with no error check.
				mRegulationStatus = ((ParseJsonTaskState)s).text;
				if (OnRegulationStatusChanged != null)
				{
					OnRegulationStatusChanged(this, new SimpleEventArgs(mRegulationStatus));
				}
				RefreshCustomerData();
			}, null);
		}

		public override void RequestStrategyAdvisor(PlatformRequest request, Action<object> callback)
		{
			// The callback receives the raw parse state, errors included.
			HttpRequest(request, null, callback, null);
		}

		public override void GetGraphData(AppGraphDataRequest request)
		{
			// Without Data the request ends with no event; otherwise GraphDataDone runs exactly
			// once, on success or failure.
			if (request.Data == null)
			{
				return;
			}
			GameLogicBase logic;
			string url = null;
			if (request.GameId != null && mLogics.TryGetValue(request.GameId, out logic))
			{
				try
				{
					url = request.Option is AppExpiredOptionBase
						? logic.FormatExpiryGraphRequest(GetBaseUrl("ExpiryGraphData"), mBaseUrl, request)
						: logic.FormatGraphRequest(GetBaseUrl("GraphData"), mBaseUrl, request);
				}
				catch (Exception e)
				{
					// A formatting exception is logged and handled as a missing URL.
					GameLogger.ErrorLog("graph request " + e.Message);
				}
			}
			if (string.IsNullOrEmpty(url))
			{
				Post(s => GraphDataDone(request, null, "errorOperationFailed"), null);
				return;
			}
			HttpRequest(new PlatformRequest(url, false), null, s =>
			{
				ParseJsonTaskState parsed = (ParseJsonTaskState)s;
				string errors = parsed.errors ?? DocumentError(parsed.data);
				if (errors != null)
				{
					GraphDataDone(request, null, errors);
					return;
				}
				// "Candle" selects candle data; every other type uses the plain graph object.
				AppGraphDataBase graph = request.RequestType == "Candle" ? (AppGraphDataBase)new AppPlatformCandleGraphDataObject() : new AppPlatformGraphDataObject();
				JsonToObject(graph, parsed.data, t =>
				{
					JsonToObjectTaskState done = (JsonToObjectTaskState)t;
					GraphDataDone(request, done.errors == null ? graph : null, done.errors);
				}, null);
			}, null);
		}

		void GraphDataDone(AppGraphDataRequest request, AppGraphDataBase graph, string errors)
		{
			request.Error = errors;
			RaiseAssetDataAvailableEvent(new AssetAvailableEventArgs(graph, request));
		}

		#endregion

		#region data

		public override AppPlatformSettings Settings { get { return mCache.GetCacheItem<AppPlatformSettings>(); } }

		public override IAppConfig Config { get { return mConfig; } }

		public override IPlatformTime Time { get { return mTime; } }

		public override IPlatformStreamingAssetManager StreamingAssets { get { return mStreaming; } }

		/// <summary>
		/// Null while logged out, even if a copy is still cached.
		/// </summary>
		public override AppPlatformCustomerData CustomerData { get { return mLoggedIn ? mCache.GetCacheItem<AppPlatformCustomerData>() : null; } }

		public override AppPlatformTerms PlatformLanguage { get { return mCache.GetCacheItem<AppPlatformTerms>(); } }

		public override AssetIndexData AssetIndex { get { return mCache.GetCacheItem<AssetIndexData>(); } }

		public override FaqData Faq { get { return mCache.GetCacheItem<FaqData>(); } }

		public override AppMyAccountDataObject MyAccountData
		{
			get
			{
				return mMyAccountData;
			}
			set
			{
				mMyAccountData = value;
			}
		}

		public override string RegulationStatus { get { return mRegulationStatus; } }

		public override string LabelName { get { return "privotia"; } }

		public override string GetBaseUrl(string id)
		{
			return Config.GetPlatformUrl(id);
		}

		public override void AddAnyEvent(string[] items, Action callback)
		{
			mCache.AddAnyEvent(items, callback);
		}

		public override IEnumerable<string> SupportedLanguages
		{
			get
			{
				// An override list wins, e.g. " en, de ,," gives "en" and "de"; then the settings'
				// set; then only the current language.
				string overrides = Config.OverrideSupportedLanguages;
				if (!string.IsNullOrEmpty(overrides))
				{
					return overrides.Split(',').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
				}
				AppPlatformSettings settings = Settings;
				if (settings != null && settings.languages != null && settings.languages.Set != null)
				{
					return settings.languages.Set;
				}
				return new string[] { CurrentLanguage };
			}
		}

		// a new language loads its documents, then raises OnLanguageChanged
		public override string CurrentLanguage
		{
			get
			{
				return mLanguage;
			}
			set
			{
				if (value == null || value == mLanguage)
				{
					return;
				}
				// Changing is raised before the switch. Before the settings arrive, the new value
				// goes only into the next settings request, whose own current language then
				// replaces it.
				RaiseOnLanguageChanging(EventArgs.Empty);
				mLanguage = value;
				if (Settings != null)
				{
					LoadLanguageContent();
				}
			}
		}

		/// <summary>
		/// Skips null entries, and reads the platform data cached at the time it is enumerated; the
		/// public lookups take a ToList copy.
		/// </summary>
		IEnumerable<AppPlatformAssetData> Assets
		{
			get
			{
				AppPlatformData platform = mCache.GetCacheItem<AppPlatformData>();
				if (platform == null || platform.data == null || platform.data.assets == null)
				{
					return new AppPlatformAssetData[0];
				}
				return platform.data.assets.Where(a => a != null);
			}
		}

		public override IEnumerable<string> AssetTypes { get { return Assets.Select(a => a.type).Where(t => t != null).Distinct().ToList(); } }

		public override IEnumerable<AppPlatformAssetData> GetAssetsOfType(string assetType)
		{
			return Assets.Where(a => a.type == assetType).ToList();
		}

		public override IEnumerable<AppPlatformAssetData> GetAllAssets(string gameId)
		{
			return Assets.ToList();
		}

		public override AppPlatformAssetEntry GetAssetDataById(int assetId)
		{
			AppPlatformAssetData asset = Assets.FirstOrDefault(a => a.id == assetId);
			if (asset == null)
			{
				return null;
			}
			AppPlatformTradingTime[] times = mCache.GetCacheItem<AppPlatformData>().data.assetsTradingTimes ?? new AppPlatformTradingTime[0];
			return new AppPlatformAssetEntry(asset, times.Where(t => t != null && t.assetId == assetId).ToList());
		}

		public override int GetAssetIdFromName(string name)
		{
			AppPlatformAssetData asset = Assets.FirstOrDefault(a => a.name == name && a.id.HasValue);
			// -1 when no asset with an id has that name.
			return asset != null ? (int)asset.id.Value : -1;
		}

		public override string GetAssetResourceName(int assetId, int type)
		{
			// The resource name is the asset id in invariant digits; type is not used.
			return assetId.ToString(CultureInfo.InvariantCulture);
		}

		public override bool IsAssetFavorite(int assetID)
		{
			// Favorites persist in PlayerPrefs as 1 under "favoriteAsset" plus the id; a missing
			// key means not a favorite.
			return PlayerPrefs.GetInt("favoriteAsset" + assetID, 0) == 1;
		}

		public override void SetAssetFavorite(int assetID, bool isFavorite)
		{
			PlayerPrefs.SetInt("favoriteAsset" + assetID, isFavorite ? 1 : 0);
		}

		/// <summary>
		/// A logic with the same GameName replaces the old one. It is filtered at once if platform
		/// data is cached, otherwise when the data arrives.
		/// </summary>
		public override void RegisterGameLogic(GameLogicBase gamelogic)
		{
			mLogics[gamelogic.GameName] = gamelogic;
			AppPlatformData platform = mCache.GetCacheItem<AppPlatformData>();
			if (platform != null)
			{
				gamelogic.OptionFilter.FilterOptions(platform);
				gamelogic.PositionFilter.FilterPositions(this, platform, CustomerData);
			}
		}

		GameLogicBase Logic(string gameId)
		{
			GameLogicBase logic;
			return gameId != null && mLogics.TryGetValue(gameId, out logic) ? logic : null;
		}

		public override IEnumerable<AppPlatformOptionBase> GetOptionsForAsset(string gameId, int assetId)
		{
			GameLogicBase logic = Logic(gameId);
			return logic != null ? logic.OptionFilter.AssetAvailableOptions(assetId) : new AppPlatformOptionBase[0];
		}

		public override AppPlatformOptionBase GetOptionByOptionId(string gameId, string optionId)
		{
			GameLogicBase logic = Logic(gameId);
			return logic != null ? logic.OptionFilter.OptionById(optionId) : null;
		}

		public override IEnumerable<AppPlatformPositionBase> GetPositionsByGameId(string gameId)
		{
			GameLogicBase logic = Logic(gameId);
			return logic != null ? logic.PositionFilter.OpenPositions : new AppPlatformPositionBase[0];
		}

		public override IEnumerable<AppPlatformAssetData> GetTradableAssets(string gameId)
		{
			GameLogicBase logic = Logic(gameId);
			return logic != null ? logic.OptionFilter.TradableAssets() : new AppPlatformAssetData[0];
		}

		public override string CurrencyType
		{
			get
			{
				AppPlatfromCustomerSpecificData customer = CustomerData != null ? CustomerData.GetSpeicificData() : null;
				if (customer != null && customer.currency != null)
				{
					return customer.currency;
				}
				AppPlatformSettings settings = Settings;
				if (settings != null && settings.platfromDefaultCurrency != null)
				{
					return settings.platfromDefaultCurrency;
				}
				return Config.DefaultCurrency;
			}
		}

		public override string CurrencySign { get { return SignOf(CurrencyType); } }

		/// <summary>
		/// currencySigns maps codes to signs, e.g. "USD" to "$". Without a string entry the code
		/// itself is used as the sign.
		/// </summary>
		string SignOf(string currency)
		{
			AppPlatformSettings settings = Settings;
			JsonData sign;
			if (currency != null && settings != null && settings.currencySigns != null && settings.currencySigns.IsObject
				&& settings.currencySigns.AsDictionary().TryGetValue(currency, out sign) && sign != null && sign.IsString)
			{
				return (string)sign;
			}
			return currency;
		}

		public override string FormatCurrency(decimal currency, string currencyName)
		{
			// "N" with the configured digits in the invariant culture: 1234.5 with 2 digits and
			// sign "$" gives "$1,234.50".
			return SignOf(currencyName ?? CurrencyType) + currency.ToString("N" + Config.DefaultCurrencyTailDigits, CultureInfo.InvariantCulture);
		}

		public override IEnumerable<AppPlatformCurrencyObject> Currencies
		{
			get
			{
				AppPlatformSettings settings = Settings;
				if (settings == null || settings.currencies == null || !settings.currencies.IsObject)
				{
					return new AppPlatformCurrencyObject[0];
				}
				// Only entries whose value is a JSON string become currencies.
				return settings.currencies.AsDictionary().Where(p => p.Value != null && p.Value.IsString)
					.Select(p => new AppPlatformCurrencyObject(p.Key, (string)p.Value)).ToList();
			}
		}

		AppPlatformCountriesInnerData CountryData
		{
			get
			{
				AppPlatformCountires countries = mCache.GetCacheItem<AppPlatformCountires>();
				return countries != null ? countries.data : null;
			}
		}

		public override IEnumerable<AppPlatformCountryObject> Countries
		{
			get
			{
				AppPlatformCountriesInnerData data = CountryData;
				if (data == null || data.countries == null)
				{
					return new AppPlatformCountryObject[0];
				}
				return data.countries.Where(c => c != null).ToList();
			}
		}

		// by ISO code or by id
		public override AppPlatformCountryObject GetCountry(string countryCode)
		{
			// Matches the ISO code ignoring case, e.g. "DE" or "de", or the id written in digits,
			// e.g. "12".
			return Countries.FirstOrDefault(c => string.Equals(c.iso, countryCode, StringComparison.OrdinalIgnoreCase)
				|| (c.id.HasValue && c.id.Value.ToString(CultureInfo.InvariantCulture) == countryCode));
		}

		// the states of the country with this id, null if it has none
		public override AppPlatformStateItem[] GetStates(string countryCode)
		{
			// countryCode must be a numeric id; an ISO code gives null.
			AppPlatformCountriesInnerData data = CountryData;
			int countryId;
			if (data == null || data.states == null || !int.TryParse(countryCode, NumberStyles.Integer, CultureInfo.InvariantCulture, out countryId))
			{
				return null;
			}
			AppPlatformStateObject states = data.states.FirstOrDefault(s => s != null && s.countryId == countryId);
			if (states == null || states.states == null || !states.states.IsObject)
			{
				return null;
			}
			List<AppPlatformStateItem> items = new List<AppPlatformStateItem>();
			foreach (KeyValuePair<string, JsonData> state in states.states.AsDictionary())
			{
				int stateId;
				// Keys are state ids; non-numeric keys and non-string names are skipped.
				if (state.Value != null && state.Value.IsString && int.TryParse(state.Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out stateId))
				{
					items.Add(new AppPlatformStateItem(countryId, stateId, (string)state.Value));
				}
			}
			return items.Count > 0 ? items.ToArray() : null;
		}

		// the customer's cards, with the cards added or deleted since the customer data came
		public override IEnumerable<AppFundData> FundItems
		{
			get
			{
				AppPlatformCustomerData customer = CustomerData;
				List<AppFundData> funds = new List<AppFundData>();
				if (customer != null && customer.data != null && customer.data.creditCards != null)
				{
					funds.AddRange(customer.data.creditCards.Where(f => f != null && f.IsValid()));
				}
				// Example: customer cards 1 and 2, added 2 and 3, removed 1 gives 2 and 3. An
				// added card whose id is already present is skipped, keeping the customer data's
				// copy.
				funds.AddRange(mAddedFunds.Where(f => f.IsValid() && !funds.Any(g => g.fundId == f.fundId)));
				return funds.Where(f => !mRemovedFunds.Contains(f.fundId.Value)).ToList();
			}
		}

		public override IEnumerable<string> BlockedProducts
		{
			get
			{
				AppPlatfromCustomerSpecificData customer = CustomerData != null ? CustomerData.GetSpeicificData() : null;
				JsonData blocked = customer != null && customer.settings != null ? customer.settings.blockedProducts : null;
				List<string> products = new List<string>();
				// Accepts a comma-separated string or an array of strings; any other form gives an
				// empty list.
				if (blocked != null && blocked.IsString)
				{
					products.AddRange(((string)blocked).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0));
				}
				else if (blocked != null && blocked.IsArray)
				{
					foreach (JsonData product in blocked)
					{
						if (product != null && product.IsString)
						{
							products.Add((string)product);
						}
					}
				}
				return products;
			}
		}

		#endregion
	}
}
