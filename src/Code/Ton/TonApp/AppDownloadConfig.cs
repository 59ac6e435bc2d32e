/*
 * Answers the app's configuration queries from two downloaded sources, an AppDownloadConfigData
 * holding JSON nodes and a MobileConfig, and falls back to a built-in AppConfig when they leave a
 * value unset or unreadable. The constructor stores both sources and then builds four lookup
 * tables: graph time options per game, editable personal-detail fields, syndication links per
 * language, and money policies. Later queries read these tables without parsing the JSON again.
 * Most other members read the sources on every call: they test the field for null or HasValue and
 * hand the question to the default configuration when it is absent. Most JSON lookups sit inside
 * an empty try/catch, so a missing key, a node of the wrong type or a null source moves on to the
 * next fallback.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace AssemblyCSharp
{
	public class AppDownloadConfig : IAppConfig
	{

        /// <summary>
        /// Built-in configuration that answers whenever the downloaded data has no usable value; it
        /// is created in the constructor and never replaced.
        /// </summary>
        private IAppConfig mDefaultConfig;
        /// <summary>
        /// Downloaded settings whose members are JSON nodes or nullable values; it may be null, and
        /// every reader checks for null or relies on a catch block.
        /// </summary>
        private AppDownloadConfigData mConfig;
        /// <summary>
        /// Second downloaded source, used for account, trade, funds and localization settings; it
        /// may also be null.
        /// </summary>
        private MobileConfig mMobile;
        /// <summary>
        /// Field names the user may edit; null means the mobile data gave no list, which is
        /// different from an empty set.
        /// </summary>
        private HashSet<string> mPersonalDetailsEditable;
        /// <summary>
        /// Per-game time options built by CreateTimeOptions; a game absent from this map uses the
        /// default configuration's options.
        /// </summary>
        private Dictionary<string, IEnumerable<AppGraphTimeOption>> mTimeOptions = new  Dictionary<string, IEnumerable<AppGraphTimeOption>>();
        /// <summary>
        /// Syndication lists keyed by language, with "def" as the language-neutral entry; it stays
        /// empty if the downloaded data has no syndication object.
        /// </summary>
        private Dictionary<string, List<AppSyndicationDataObject>> mLangSyndication = new Dictionary<string, List<AppSyndicationDataObject>>();
        /// <summary>
        /// Money policy per key, or null when the downloaded data has no policy object; the null
        /// value is what sends MoneyPolicyInfo to the default.
        /// </summary>
        private Dictionary<string, AppMoneyPolicyConfig> mMoneyPolicyInfo;
        
        public AppDownloadConfig(AppDownloadConfigData config, MobileConfig mobile)
        {
			
            mDefaultConfig = new AppConfig();
			
            mConfig = config;
            mMobile = mobile;
            CreateTimeOptions();
            DoPersonalDetalisEditable();
			DoSyndications();
            DoMoneyPolicyInfo();
        }
        private void DoMoneyPolicyInfo()
        {
            mMoneyPolicyInfo = null;

            // An absent or non-object node leaves the field null, so MoneyPolicyInfo falls back to
            // the default table.
            if (mConfig == null || mConfig.MoneyPolicyInfo == null || !mConfig.MoneyPolicyInfo.IsObject)
            {
                return;
            }
            mMoneyPolicyInfo = new Dictionary<string, AppMoneyPolicyConfig>();
            var dict = mConfig.MoneyPolicyInfo.AsDictionary();

            foreach (var pair in dict)
            {
                AppMoneyPolicyConfig policyConfig = null;
                try
                {
                    // Both values must be JSON strings; a number node fails the string cast, and
                    // the entry is dropped by the catch block.
                    int MinAmount = int.Parse((string)pair.Value["decimalPoints"]);
                    // The invariant culture makes "0.01" parse as 0.01 even on a device whose
                    // culture uses a comma as the decimal separator.
                    decimal Tail = decimal.Parse((string)pair.Value["step"], System.Globalization.CultureInfo.InvariantCulture);
                    policyConfig = new AppMoneyPolicyConfig(Tail, MinAmount);
                }
                catch
                {
                }
                // A malformed entry is skipped alone, so the other keys still load; if every entry
                // fails, the result is an empty dictionary rather than null.
                if (policyConfig != null)
                {
                    mMoneyPolicyInfo.Add(pair.Key, policyConfig);
                }
            }
        }
		private void DoSyndications()
		{
			
			// Without a syndication object the constructor-time empty dictionary stays in place,
			// so every lookup ends in the empty-array fallback.
			if(mConfig == null ||
			mConfig.Syndications == null ||
			!mConfig.Syndications.IsObject)
			{
				return;
			}
			
			Dictionary<string, List<AppSyndicationDataObject>> newSyndications = new Dictionary<string, List<AppSyndicationDataObject>>();
			var dict = mConfig.Syndications.AsDictionary();
			foreach (var pair in dict)
			{
                List<AppSyndicationDataObject> list;
                // An existing list for the language is refilled in place rather than replaced.
                // During construction the map is still empty, so each language gets a new list.
                if (!mLangSyndication.TryGetValue(pair.Key, out list))
				{
					list =  new  List<AppSyndicationDataObject>();
				}

				FillSyndicationList(list, pair.Value);
				newSyndications[pair.Key] = list;
				
			}
					// Swapping in the new map drops every language that the current data no longer
					// lists.
					mLangSyndication = newSyndications;
		}

        public void FillSyndicationList(List<AppSyndicationDataObject> syndications, JsonData array)
		{
			// The list is emptied first, so a node that is not an array leaves it empty rather
			// than keeping old entries.
			syndications.Clear();
			
			if(array == null ||
			!array.IsArray)
			{
				return;
			}
			
			for(int i = 0 ; i < array.Count ; i++)
			{
				
				AppSyndicationDataObject syndicationObject;
				JsonData syndicationData = array[i];

				// An item missing "caption" or "url", or holding a non-string value, throws and is
				// skipped; the remaining items are still added.
				try
				{
					string caption = (string)syndicationData["caption"];
					string toShow = (string)syndicationData["url"];
					
					syndicationObject = new AppSyndicationDataObject(caption, toShow);
				}
				catch
				{
					syndicationObject = null;
				}
				
				
				if(syndicationObject != null)
				{
					syndications.Add(syndicationObject);
				}
			}
		}
		
        public string GetSelectedOptionFormat(string gameId)
        {
            // The default configuration is used only when neither a usable per-game object nor a
            // DefaultOptionFormat exists. If only DefaultOptionFormat exists, indexing the null
            // object throws, and the catch block leads to that string.
            if (mConfig == null || ((mConfig.SelectedOptionFormat == null || !mConfig.SelectedOptionFormat.IsObject)
                && mConfig.DefaultOptionFormat == null))
            {
                return mDefaultConfig.GetOptionFormat(gameId);
            }

            try
            {

                // A game id missing from the object, or a value that is not a string, throws and
                // falls through to DefaultOptionFormat, which may itself be null.
                return (string)mConfig.SelectedOptionFormat[gameId];
            }
            catch
            {

            }

            // This return is reached only after the per-game lookup failed.
            return mConfig.DefaultOptionFormat;
        }
        public string GetOptionFormat(string gameId)
        {
            // Same fallback scheme as GetSelectedOptionFormat, but driven by the OptionFormat
            // object.
            if (mConfig == null || ((mConfig.OptionFormat == null || !mConfig.OptionFormat.IsObject)
                && mConfig.DefaultOptionFormat == null))
            {
                return mDefaultConfig.GetOptionFormat(gameId);
            }

            try
            {

                return (string)mConfig.OptionFormat[gameId];
            }
            catch
            {

            }

            return mConfig.DefaultOptionFormat;
        }
        private void CreateTimeOptions()
        {

            // The map is cleared before any early return, so missing data leaves no entries and
            // every game uses the default.
            mTimeOptions.Clear();
            if (mConfig == null) { return; }

            if (mConfig.TimeOptions == null || !mConfig.TimeOptions.IsObject) { return; }

            var dict = mConfig.TimeOptions.AsDictionary();
            foreach (var pair in dict)
            {
                List<AppGraphTimeOption> list;
                JsonData array = pair.Value;
                // A game whose value is not an array gets no entry at all, so GetTimeOptions falls
                // back to the default for it.
                if (array == null || !array.IsArray) { continue;  }
                list = new List<AppGraphTimeOption>();
                for (int i = 0; i < array.Count; i++)
                {
                    AppGraphTimeOption option = null;

                    try
                    {
                        JsonData data = array[i];
                        // "ms" must be a numeric string; for example
                        // {"ms":"60000","name":"1m","candleSize":"x"} gives an option with time
                        // 60000, while a bare number node fails the cast and the item is skipped.
                        long time = long.Parse((string)data["ms"]);
                        string name = (string)data["name"];
                        string candleSize = (string)data["candleSize"];
                        option = new AppGraphTimeOption(name, time, candleSize);
                    }
                    catch
                    {
                    }
                    if (option != null)
                    {
                        list.Add(option);
                    }


                }

                // A game listed with an array whose items all fail still gets an entry with an
                // empty list, and that empty list is returned instead of the default.
                mTimeOptions.Add(pair.Key, list);


            }

        }
        public IEnumerable<AppGraphTimeOption> GetTimeOptions(string gameId, string graphType){


            // Candle graphs always use the built-in options, whatever the downloaded data holds
            // for the game.
            if (graphType == "Candle")
            {

                return mDefaultConfig.GetTimeOptions(gameId, graphType);

            }

            IEnumerable<AppGraphTimeOption> list;

            // The game id must match a key of the downloaded time-options object exactly.
            if (!mTimeOptions.TryGetValue(gameId, out list))
            {

                return mDefaultConfig.GetTimeOptions(gameId, graphType);

            }
            return list;
            
            
        }
        private void DoPersonalDetalisEditable()
        {

            // Any missing link in the chain leaves the set null, and PersonalDetailsReadOnly then
            // defers to the default.
            if (mMobile == null || mMobile.account == null || mMobile.account.personalDetailsEditableFields == null)
            {

                mPersonalDetailsEditable = null;
                return;
            }

            mPersonalDetailsEditable = new HashSet<string>();


            // Items are split on commas and trimmed, so "firstName, lastName" yields
            // {"firstName","lastName"}. An empty string yields a set holding only "", which makes
            // every real field read-only.
            string[] split = mMobile.account.personalDetailsEditableFields.Split(new char[] { ',' });

            foreach (var s in split)
            {

                string trim = s.Trim();
                mPersonalDetailsEditable.Add(trim);

            }


        }
        public bool PersonalDetailsReadOnly(string name)
        {
            if (mPersonalDetailsEditable == null)
            {
                return mDefaultConfig.PersonalDetailsReadOnly(name);
            }

            // A field is read-only unless it is in the set; the match is exact and case-sensitive.
            return !mPersonalDetailsEditable.Contains(name);
        }

        public string GetAssetIndexUrl(string language)
        {

            // A null mConfig, a null or non-object AssetIndexUrl, or a missing language key all
            // throw here and move on to the "def" entry.
            try
            {
                return (string)mConfig.AssetIndexUrl[language];
            }
            catch { }
            
            // "def" is the language-neutral entry tried second; if it also fails, the default
            // configuration answers.
            try
            {
                return (string)mConfig.AssetIndexUrl["def"];
            }
            catch { }

            return mDefaultConfig.GetAssetIndexUrl(language);



        }

        public string GetFaqUrl(string language)
        {

            try
            {
                // The lookup order is the same as for GetAssetIndexUrl: the language key, then
                // "def", then the default configuration.
                return (string)mConfig.FaqUrl[language];
            }
            catch { }

            try
            {
                return (string)mConfig.FaqUrl["def"];
            }
            catch { }

            return mDefaultConfig.GetFaqUrl(language);


        }

        public IEnumerable<AppSyndicationDataObject> GetAvailableSyndications(string language)
		{
			List<AppSyndicationDataObject> syndications;
			
            // The lookup order is the requested language, then "def", then an empty array. The
            // list returned is the stored one itself, so changes a caller makes to it show up in
            // later calls.
            if (!this.mLangSyndication.TryGetValue(language, out syndications))
			{
                if (!this.mLangSyndication.TryGetValue("def", out syndications))
                {
                    return new AppSyndicationDataObject[0];
                }
				
			}
			return syndications;
			
			
		}
        public string GetCurrentSkin(string locale)
        {
            try
            {
                // The order is the locale entry in SkinData, then the flat DefaultSkin string,
                // then the default configuration.
                return (string)mConfig.SkinData[locale];
            }
            catch { }
            if (mConfig != null && mConfig.DefaultSkin != null)
            {
                return mConfig.DefaultSkin;
            }
            return mDefaultConfig.GetCurrentSkin(locale);

            
            
        }

        public string GetTermsUrl(string locale)
        {

            try
            {
                // TermsUrl may be an object keyed by locale or a single string. Indexing a string
                // node throws, which leads to the plain-string check below.
                return (string)mConfig.TermsUrl[locale];

            }
            catch
            {
               
            }
            if (mConfig != null && mConfig.TermsUrl != null && mConfig.TermsUrl.IsString)
            {
                return (string)mConfig.TermsUrl;
            }

            // The result here is an empty string, not the default configuration's value.
            return string.Empty;


        }
        public bool IsGameVisible(string name)
        {
            

            // A game is hidden when its name appears in disabledProducts. For example, with "A, B"
            // the name "B" is hidden. The match is exact and case-sensitive after trimming, with
            // no name mapping, unlike IsDisabled.
            if (mMobile != null && mMobile.tradeSettings != null && mMobile.tradeSettings.disabledProducts != null)
            {

                string[] split = mMobile.tradeSettings.disabledProducts.Split(new char[] { ',' });

                foreach (var s in split)
                {

                    if (s.Trim() == name)
                    {
                        return false;
                    }
                }
            }
            return true;
            
        }
        public string RegulationForCustomerId(string id)
        {
            if (mMobile == null || mMobile.redirect == null || mMobile.redirect.redirectRegulationURL == null)
            {

                return null;

            }
            // The id is appended directly to the configured text, with no separator or encoding
            // added; without that text the result is null, not a default.
            return mMobile.redirect.redirectRegulationURL + id;
        }
        public int SellReloadtime
        {
            get
            {

                // Nullable settings fall back to the default when HasValue is false; the stored
                // value is narrowed to int with an explicit cast.
                if (mConfig == null || !mConfig.SellReloadtime.HasValue)
                {
                    return mDefaultConfig.SellReloadtime;
                }

                return (int)mConfig.SellReloadtime.Value;
            }
        }
        public int PositionNoCancelTime
        {
            get
            {

                if (mMobile == null || mMobile.tradeSettings == null || !mMobile.tradeSettings.disableCancelForRequestsLongerThan.HasValue)
                {
                    return mDefaultConfig.PositionNoCancelTime;
                }

                return (int)mMobile.tradeSettings.disableCancelForRequestsLongerThan.Value;
            }
        }
        public string CountDownFormat
        {
            get
            {
                // String settings from the downloaded data follow one rule, repeated in the
                // properties below: null defers to the default, while any non-null value, even an
                // empty string, is returned as it is.
                if (mConfig == null || mConfig.CountDownFormat == null)
                {
                    return mDefaultConfig.CountDownFormat;
                }

                return mConfig.CountDownFormat;
            }
        }
        public float AssetRetryTime
        {

            get
            {
                if (mConfig == null || !mConfig.AssetRetryTime.HasValue)
                {
                    return mDefaultConfig.AssetRetryTime;
                }

                return mConfig.AssetRetryTime.Value;
            }
        }

        public string PercentFormat
        {
            get
            {
                if (mConfig == null || mConfig.PercentFormat == null)
                {
                    return mDefaultConfig.PercentFormat;
                }

                return mConfig.PercentFormat;
            }
        }


        /// <summary>
        /// The downloaded data is never consulted here; the value always comes from the default
        /// configuration.
        /// </summary>
        public AppMoneyPolicyConfig DefaultMoneyPolicyConfig
        {
            get
            {
                return mDefaultConfig.DefaultMoneyPolicyConfig;
            }
        }
        public IDictionary<string, AppMoneyPolicyConfig> MoneyPolicyInfo
        {
            get
            {
                // A policy object that was present but whose entries all failed gives an empty
                // dictionary, and that empty dictionary is returned instead of the default table.
                if (mMoneyPolicyInfo == null)
                {
                    return mDefaultConfig.MoneyPolicyInfo;
                }
                return mMoneyPolicyInfo;
            }

        }
        public string ConfirmationDialogTimeFormat
        {
            get
            {
                if (mConfig == null || mConfig.ConfirmationDialogTimeFormat == null)
                {
                    return mDefaultConfig.ConfirmationDialogTimeFormat;
                }

                return mConfig.ConfirmationDialogTimeFormat;
            }
        }
        public string SplitSimpleDateFormat
        {
            get
            {
                if (mConfig == null || mConfig.SplitSimpleDateFormat == null)
                {
                    return mDefaultConfig.SplitSimpleDateFormat;
                }

                return mConfig.SplitSimpleDateFormat;
            }
        }
        public string SplitSimpleDateWithSecondsFormat
        {

            get
            {
                if (mConfig == null || mConfig.SplitSimpleDateWithSecondsFormat == null)
                {
                    return mDefaultConfig.SplitSimpleDateWithSecondsFormat;
                }

                return mConfig.SplitSimpleDateWithSecondsFormat;
            }
        }
        public string SimpleDateFormat
        {

            get
            {
                if (mConfig == null || mConfig.SimpleDateFormat == null)
                {
                    return mDefaultConfig.SimpleDateFormat;
                }

                return mConfig.SimpleDateFormat;
            }
        }
        public string ExpiryDateFormat
        {
            get
            {
                if (mConfig == null || mConfig.ExpiryDateFormat == null)
                {
                    return mDefaultConfig.ExpiryDateFormat;
                }

                return mConfig.ExpiryDateFormat;
            }

        }
        public string DateOnlyFormat
        {
            get
            {
                if (mConfig == null || mConfig.DateOnlyFormat == null)
                {
                    return mDefaultConfig.DateOnlyFormat;
                }

                return mConfig.DateOnlyFormat;
            }
        }
        public string DefaultCurrency
        {

            get
            {
                // This value comes from mMobile.newAccount, not from mConfig.
                if (mMobile != null && mMobile.newAccount != null && mMobile.newAccount.defaultCurrency != null)
                {

                    return mMobile.newAccount.defaultCurrency;


                }
                
                return mDefaultConfig.DefaultCurrency;
            }
        }
        public int DefaultCurrencyTailDigits
        {
            get
            {

                if (mConfig == null || !mConfig.DefaultCurrencyTailDigits.HasValue)
                {
                    return mDefaultConfig.DefaultCurrencyTailDigits;
                }

                return (int)mConfig.DefaultCurrencyTailDigits.Value;
            }
            
        }
        public string CalendarMonthFormat
        {
            get
            {
                if (mConfig == null || mConfig.CalendarMonthFormat == null)
                {
                    return mDefaultConfig.CalendarMonthFormat;
                }

                return mConfig.CalendarMonthFormat;
            }


        }
        public string WithdrawlPaymentMethod
        {
            get
            {
                if (mConfig == null || mConfig.WithdrawlPaymentMethod == null)
                {
                    return mDefaultConfig.WithdrawlPaymentMethod;
                }

                return mConfig.WithdrawlPaymentMethod;
            }

        }

        public bool HasAssetIndex
		{

			get 
			{
                if (mConfig == null || !mConfig.HasAssetIndex.HasValue)
				{
					return mDefaultConfig.HasAssetIndex;
				}

                return mConfig.HasAssetIndex.Value;
			}

		}
        public bool HasFaq
        {

            get
            {
                if (mConfig == null || !mConfig.HasFaq.HasValue)
                {
                    return mDefaultConfig.HasFaq;
                }

                return mConfig.HasFaq.Value;
            }

        }
        public string GetPasswordAuthUrl(string language)
        {
            try
            {
                // PasswordAuthUrl may be keyed by language or be a single string; the string form
                // is checked only after the keyed lookup throws.
                return (string)mConfig.PasswordAuthUrl[language];
            }
            catch
            {
                if (mConfig != null && mConfig.PasswordAuthUrl != null && mConfig.PasswordAuthUrl.IsString)
                {
                    return (string)mConfig.PasswordAuthUrl;
                }
            }
            return mDefaultConfig.GetPasswordAuthUrl(language);

        }
        public bool AllowNonRegulator
        {
            get
            {
                // With no value set, the result is false rather than the default configuration's
                // answer.
                if (mMobile == null || mMobile.newAccount == null || !mMobile.newAccount.hasRegulationLogin.HasValue)
                {
                    return false;
                }

                return mMobile.newAccount.hasRegulationLogin.Value;
            }
        } 

        public string GraphShortDateFormat
        {

            get
            {
                if (mConfig == null || mConfig.GraphShortDateFormat == null)
                {
                    return mDefaultConfig.GraphShortDateFormat;
                }

                return mConfig.GraphShortDateFormat;
            }
        }

        public string GraphLongDateFormat
        {

            get
            {
                if (mConfig == null || mConfig.GraphLongDateFormat == null)
                {
                    return mDefaultConfig.GraphLongDateFormat;
                }

                return mConfig.GraphLongDateFormat;
            }

            
        }
        public string MinVersion
		{
			get
			{

                if (mConfig == null || mConfig.MinVersion == null)
				{
					return mDefaultConfig.MinVersion;
				}

                return mConfig.MinVersion;
			}


		}
        public string DialogVersion
        {
            get
            {
                if (mConfig == null || mConfig.DialogVersion == null)
                {
                    return mDefaultConfig.DialogVersion;
                }

                return mConfig.DialogVersion;
            }


        }


        private bool MatchInCommaString(string toMatch, string commaList)
        {
            // Both sides are trimmed and lower-cased, so " Binary " matches "binary, touch".
            // Callers must pass non-null arguments, because both are dereferenced.
            toMatch = toMatch.Trim().ToLower();
            foreach (string s in commaList.Split(new char[] { ',' }))
            {
                if (s.Trim().ToLower() == toMatch)
                {
                    return true;
                }
            }
            return false;
        }


        public bool IsDisabled(string productName)
		{
            // A null product name counts as disabled.
            if (productName == null)
            {
                return true;
            }
			
			if (mMobile == null || mMobile.tradeSettings == null || mMobile.tradeSettings.disabledProducts == null)
			{
				return mDefaultConfig.IsDisabled(productName);
			}			
			

            // The name is tested as given first, then again after PlatformGameNames.MapToMobile,
            // so the list may use either spelling.
            if (MatchInCommaString(productName, mMobile.tradeSettings.disabledProducts))
            {
                return true;
            }
            productName = PlatformGameNames.MapToMobile(productName);

            return MatchInCommaString(productName, mMobile.tradeSettings.disabledProducts);
		}

        public bool IsCancelDisabled(string productName)
        {



            return false;
        }

        public bool HasDepositType(string depositeTypeName)
        {
            if (depositeTypeName == null)
            {
                return false;
            }
            // Without a depositTypes list the default configuration answers; with one, the match
            // is case-insensitive through MatchInCommaString.
            if (mMobile == null || mMobile.funds == null || mMobile.funds.depositTypes == null)
            {

                return mDefaultConfig.HasDepositType(depositeTypeName);
            }
            return MatchInCommaString(depositeTypeName, mMobile.funds.depositTypes);

        }

        public bool IsRtl(string language)
		{
            if (language == null)
            {
                return false;
            }
			try
			{
				// The value must be a numeric string; "1" means right-to-left and any other number
				// means left-to-right, with no call to the default. A null mMobile, a missing key
				// or a non-numeric value throws, and the default answers.
				if (int.Parse((string)mMobile.localization.languagesRTL[language]) == 1)
				{
					return true;
				}
				return false;
				
			}
			catch {}

			return mDefaultConfig.IsRtl(language);
			

		}
		

		public string ForceCurrency
		{
			get
			{
				
				// A value holding only spaces counts as unset; a non-blank value is returned
				// untrimmed.
				if (mMobile == null ||
				mMobile.newAccount == null ||
				mMobile.newAccount.forcedCurrency == null ||
				mMobile.newAccount.forcedCurrency.Trim().Length == 0)
					
				{
					return mDefaultConfig.ForceCurrency;
				}
				
				return mMobile.newAccount.forcedCurrency;
				
			}
			
		}
		public int ForcedCountryCode
		{
			get
			{
				if (mMobile == null ||
				mMobile.newAccount == null ||
				mMobile.newAccount.forcedCountry.HasValue == false)
					
				{
					return mDefaultConfig.ForcedCountryCode;
				}
				
				// The nullable value is cast to int; without it the default country code is used.
				return (int)mMobile.newAccount.forcedCountry.Value;
				
			}
		}
		public IEnumerable<KeyValuePair<string,string>> ForcedExtraFields
		{
			
			// This getter is an iterator, so mMobile is read only when the result is enumerated,
			// not when the property is accessed.
			get
			{

				
				if (mMobile == null ||
				mMobile.newAccount == null ||
				mMobile.newAccount.forcedExtraFields == null ||
				mMobile.newAccount.forcedExtraFields.IsObject == false)
				{
					// With no usable object, the default's pairs are streamed through unchanged.
					foreach (KeyValuePair<string,string> pair in mDefaultConfig.ForcedExtraFields)
					{
						yield return pair;
					}
					yield break;
				}
				
				var data = mMobile.newAccount.forcedExtraFields.AsDictionary();
				
				foreach (var pair in data)
				{
					string s = null;
					try
					{
						// Values that are not JSON strings fail the cast and are left out; the
						// other pairs are still yielded.
						s = (string)pair.Value;
					}
					catch
					{
						s = null;
					}
					
					if (s != null)
					{
						
						yield return new KeyValuePair<string,string>(pair.Key,s);
					}
				}
			}
		}
        public string ForcedBirthdayFormat
        {
            get
            {
                // The blank-value rule is the same as for ForceCurrency.
                if (mMobile == null ||
                   mMobile.newAccount == null ||
                   mMobile.newAccount.forcedBirthdayFormat == null ||
                   mMobile.newAccount.forcedBirthdayFormat.Trim().Length == 0)
                {
                    return mDefaultConfig.ForcedBirthdayFormat;
                }

                return mMobile.newAccount.forcedBirthdayFormat;

            }
        }
		
		public int ConfirmationCountDownTime
		{
			get
			{
				// The countdown comes from mMobile.tradeSettings; without a value the default
				// configuration answers.
				if (mMobile == null ||
				    mMobile.tradeSettings == null ||
				    mMobile.tradeSettings.openPositionConfirmationScreenCountDown.HasValue == false)
					
				{
					return mDefaultConfig.ConfirmationCountDownTime;
				}
				
				return mMobile.tradeSettings.openPositionConfirmationScreenCountDown.Value;
				
			}
		}
		
		public bool PreConfirmation(string gameName)
		{



            // The setting has three forms: "1" or "true" turns the popup on for every game, "0" or
            // "false" turns it off, and anything else is a comma list of game names.
            var ticketSettings = mMobile != null ? mMobile.tradeSettings : null;
            if (ticketSettings == null || ticketSettings.preconfirmationPopUp == null)
			{
				return mDefaultConfig.PreConfirmation(gameName);
			}
			
			// The textual forms are compared case-insensitively; for example "TRUE" switches the
			// popup on for all games.
			if (ticketSettings.preconfirmationPopUp == "1" || ticketSettings.preconfirmationPopUp.ToLower() == "true")
			{
				return true;
			}
			if (ticketSettings.preconfirmationPopUp == "0" || ticketSettings.preconfirmationPopUp.ToLower() == "false")
			{
				return false;
			}


            // For a list such as "a,b", the game matches by its own name first and then by its
            // mapped mobile name.
            if (MatchInCommaString(gameName, ticketSettings.preconfirmationPopUp))
            {
                return true;
            }

            gameName = PlatformGameNames.MapToMobile(gameName);
            return MatchInCommaString(gameName, ticketSettings.preconfirmationPopUp);

		}
        public bool ShowBankingHistory
        {
            get
            {

                // This value is read from mMobile.funds; without a value the default configuration
                // answers.
                if (mMobile != null && mMobile.funds != null && mMobile.funds.bankingHistoryEnabled.HasValue)
                {
                    return mMobile.funds.bankingHistoryEnabled.Value;
                }

                return mDefaultConfig.ShowBankingHistory;
            }
        }
        public bool AllowLanguageSelect
        {
            get
            {
                // The two localization flags below come from mMobile.localization, each with its
                // own fallback to the default.
                if (mMobile != null && mMobile.localization != null && mMobile.localization.allowLocalization.HasValue)
                {
                    return mMobile.localization.allowLocalization.Value;
                }

                return mDefaultConfig.AllowLanguageSelect;

            }
        }
        public bool AllowLanguageByIP
        {
            get
            {
                if (mMobile != null && mMobile.localization != null && mMobile.localization.allowLanguageByIP.HasValue)
                {
                    return mMobile.localization.allowLanguageByIP.Value;
                }

                return mDefaultConfig.AllowLanguageByIP;
            }
        }

        public string OverrideSupportedLanguages
        {
            get
            {
                if (mConfig == null || mConfig.OverrideSupportedLanguages == null)
                {
                    return mDefaultConfig.OverrideSupportedLanguages;
                }

                return mConfig.OverrideSupportedLanguages;
            }
        }

		public string CampaignId
		{
			get
			{
				if (mMobile != null)
				{
					if (mMobile.newAccount != null)
					{
						if (mMobile.newAccount.campaign.HasValue)
						{
                            // The numeric id is turned into text with ToString; without a value
                            // the default's id is used.
                            return mMobile.newAccount.campaign.Value.ToString();
						}
					}
				}
				
				
				return mDefaultConfig.CampaignId;
				
			}
		}
		public string SubCampaignId
		{
			get
			{
				if (mMobile != null)
				{
					if (mMobile.newAccount != null)
					{
						if (mMobile.newAccount.subCampaign.HasValue)
						{
                            return mMobile.newAccount.subCampaign.Value.ToString();
						}
					}
				}
				
				
				return mDefaultConfig.SubCampaignId;
				
			}
		}
        public string NewVersionUrl
        {
            get
            {
                if (mConfig == null || mConfig.NewVersionUrl == null)
                {
                    return mDefaultConfig.NewVersionUrl;
                }

                return mConfig.NewVersionUrl;
            }
        }


        public bool ForcedLoginScreen
        {
            get
            {

                // A value from mMobile.forcedStartScreen takes precedence; otherwise the default
                // configuration decides.
                if (mMobile == null || !mMobile.forcedStartScreen.HasValue)
                {
                    return mDefaultConfig.ForcedLoginScreen;
                }

                return mMobile.forcedStartScreen.Value;
            }

        }


        public bool ShowNewAccountBirthday
        {
            get
            {
                // Nullable flags on mConfig are used when set; otherwise the default configuration
                // decides, and the flags below repeat this rule.
                if (mConfig != null)
                {
                    if (mConfig.ShowNewAccountBirthday.HasValue)
                    {
                        return mConfig.ShowNewAccountBirthday.Value;
                    }
                }
                return mDefaultConfig.ShowNewAccountBirthday;
            }
        }
        public bool ShowNewAccountGender
        {
            get
            {
                if (mConfig != null)
                {
                    if (mConfig.ShowNewAccountGender.HasValue)
                    {
                        return mConfig.ShowNewAccountGender.Value;
                    }
                }

                return mDefaultConfig.ShowNewAccountGender;
            }
        }
        public bool ShowNewAccountPersonalId
        {
            get
            {
                if (mConfig != null)
                {
                    if (mConfig.ShowNewAccountPersonalId.HasValue)
                    {
                        return mConfig.ShowNewAccountPersonalId.Value;
                    }
                }
                return mDefaultConfig.ShowNewAccountPersonalId;
            }
        }
		public bool ShowAcceptTerms
		{
			get
			{
				
				// A downloaded config without a TermsUrl always hides the terms prompt, even if
				// ShowAcceptTerms is true; with no downloaded config at all, the default
				// configuration decides.
				if (mConfig != null && mConfig.TermsUrl == null)
				{
					return false;
				}
                if (mConfig != null)
				{
                    if (mConfig.ShowAcceptTerms.HasValue)
                    {
                        return mConfig.ShowAcceptTerms.Value;
                    }
				}
				return mDefaultConfig.ShowAcceptTerms;
			}
		}

        public bool ShowCandle
		{
			get
			{
				if (mConfig != null)
				{
                    if (mConfig.ShowCandle.HasValue)
                    {
                        return mConfig.ShowCandle.Value;
                    }
				}
				return mDefaultConfig.ShowCandle;
			}
		}

        public string UnsecureDepositeRedirect
        {

            get
            {
                if (mConfig != null && mConfig.UnsecureDepositeRedirect != null)
                {
                    return mConfig.UnsecureDepositeRedirect;
                }
                return mDefaultConfig.UnsecureDepositeRedirect;
            }
        }
        
        
        public string GetPlatformUrl(string name)
        {


            // A missing name or a non-string value returns null; there is no fallback to the
            // default configuration.
            if (mConfig != null && mConfig.PlatformUrls != null)
            {

                try
                {
                    return (string)mConfig.PlatformUrls[name];
                }
                catch
                {

                }

            }

            return null;

        }
        public string GetActionUrl(string name)
        {

            // As in GetPlatformUrl, an unknown action name returns null rather than a default.
            if (mConfig != null && mConfig.ActionUrls != null)
            {

                try
                {
                    string s = (string)mConfig.ActionUrls[name];
                    return s;
                }
                catch
                {

                }

            }

            return null;

        }
        public int LogLevel
        {


            get
            {
                if (mConfig != null)
                {
                    // Only a value that is present overrides the default log level.
                    if (mConfig.LogLevel.HasValue)
                    {
                        return mConfig.LogLevel.Value;
                    }
                }

                return mDefaultConfig.LogLevel;
            }
        }



        public string ForceWebOpenAccountUrl
        {

            get
            {
                if (mConfig != null && mConfig.ForceWebOpenAccountUrl != null)
                {
                    return mConfig.ForceWebOpenAccountUrl;
                }
                return mDefaultConfig.ForceWebOpenAccountUrl;
            }
        }
        public bool UnsecureDepositeRedirectIncludeCustomerId
        {
            get
            {
                if (mConfig != null)
                {
                    // This member is not nullable, so its value is used whenever mConfig exists;
                    // the default applies only when there is no downloaded data.
                    return mConfig.UnsecureDepositeRedirectIncludeCustomerId;

                }

                return mDefaultConfig.UnsecureDepositeRedirectIncludeCustomerId;




            }
        }
        public bool AvoidPreClickPost
        {

            get
            {
                if (mConfig != null)
                {
                    if (mConfig.AvoidPreClickPost.HasValue)
                    {
                        return mConfig.AvoidPreClickPost.Value;
                    }
                }
                return mDefaultConfig.AvoidPreClickPost;
            }
        }
        public string ForgotPasswordRedirectUrl
        {
            get
            {
                if (mConfig != null && mConfig.ForgotPasswordRedirectUrl != null)
                {
                    return mConfig.ForgotPasswordRedirectUrl;
                }
                return mDefaultConfig.ForgotPasswordRedirectUrl;
            }
        }
        public bool AccountNumberGui
        {
            get
            {
                if (mConfig != null)
                {
                    if (mConfig.AccountNumberGui.HasValue)
                    {
                        return mConfig.AccountNumberGui.Value;
                    }
                }
                return mDefaultConfig.AccountNumberGui;
            }

        }

        public bool HideDepositOption
        {

            get
            {
                if (mConfig != null)
                {
                    if (mConfig.HideDepositOption.HasValue)
                    {
                        return mConfig.HideDepositOption.Value;
                    }
                }
                return mDefaultConfig.HideDepositOption;
            }
        }
        public bool HideWithdrawalOption
        {

            get
            {
                if (mConfig != null)
                {
                    if (mConfig.HideWithdrawalOption.HasValue)
                    {
                        return mConfig.HideWithdrawalOption.Value;
                    }
                }
                return mDefaultConfig.HideWithdrawalOption;
            }
        }

        public bool loginByCustomerId
        {
            get
            {
                if (mConfig != null)
                {
                    if (mConfig.loginByCustomerId.HasValue)
                    {
                        return mConfig.loginByCustomerId.Value;
                    }
                }
                return mDefaultConfig.loginByCustomerId;
            }
        }


        public string depositTypes
        {
            get
            {
                // This is read from mConfig, unlike HasDepositType, which checks the comma list in
                // mMobile.funds.
                if (mConfig != null && mConfig.depositTypes != null)
                {
                    return mConfig.depositTypes;
                }
                return mDefaultConfig.depositTypes;
            }
        }

        public string redirectCompleteRegulationURL
        {
            get
            {
                if (mConfig != null && mConfig.redirectCompleteRegulationURL != null)
                {

                    return mConfig.redirectCompleteRegulationURL;
                }
                return mDefaultConfig.redirectCompleteRegulationURL;
            }
        }

        public bool HideOpenAccount
        {
            get
            {

                if (mConfig != null)
                {
                    if (mConfig.HideOpenAccount.HasValue)
                    {
                        return mConfig.HideOpenAccount.Value;
                    }
                }
                return mDefaultConfig.HideOpenAccount;
            }
        }

        public bool ForceLocalRegulation
        {
            get
            {
                if (mConfig != null)
                {
                    if (mConfig.ForceLocalRegulation.HasValue)
                    {
                        return mConfig.ForceLocalRegulation.Value;
                    }
                }
                return mDefaultConfig.ForceLocalRegulation;
            }
        }
        public bool SkipSSLCheck
        {
            get
            {
                if (mConfig != null)
                {
                    // The value set in the downloaded data wins; otherwise the built-in setting
                    // applies.
                    if (mConfig.SkipSSLCheck.HasValue)
                    {
                        return mConfig.SkipSSLCheck.Value;
                    }
                }
                return mDefaultConfig.SkipSSLCheck;
                
            }
        }
        public string StreamerUrl
        {
            get{
                // A non-null downloaded address replaces the built-in one; an empty string is
                // still returned as it is.
                if(mConfig != null
                   &&
                   mConfig.StreamerUrl != null){
                    return mConfig.StreamerUrl;
                }
         
                
                return mDefaultConfig.StreamerUrl;
            }
        }
		public string DepositRedirectAutoLoginURL
		{
			get
			{
				// The auto-login and redirect addresses below each take the downloaded string when
				// it is non-null and otherwise use the default configuration.
				if (mConfig != null &&
				    mConfig.DepositRedirectAutoLoginURL != null)
				{
					
					
					return mConfig.DepositRedirectAutoLoginURL;
				}
				
				
				return mDefaultConfig.DepositRedirectAutoLoginURL;
				
				
			}
		}


        public string RegulationRedirectAutoLoginURL
        {
            get
            {
                if (mConfig != null &&
                    mConfig.RegulationRedirectAutoLoginURL != null)
                {


                    return mConfig.RegulationRedirectAutoLoginURL;
                }


                return mDefaultConfig.RegulationRedirectAutoLoginURL;


            }
        }

        public bool HideForgotPassword
        {
            get
            {
                if (mConfig != null)
                {
                    if (mConfig.HideForgotPassword.HasValue)
                    {
                        return mConfig.HideForgotPassword.Value;
                    }
                }
                return mDefaultConfig.HideForgotPassword;
            }
        }

        public bool HideChangePassword
        {
            get
            {
                if (mConfig != null)
                {
                    if (mConfig.HideChangePassword.HasValue)
                    {
                        return mConfig.HideChangePassword.Value;
                    }
                }
                return mDefaultConfig.HideChangePassword;
            }
        }

        public bool DisableTakePositionCancel
        {
            get
            {
                if (mConfig != null)
                {
                    // Unlike IsCancelDisabled, this flag is read from the downloaded data and
                    // falls back to the default configuration.
                    if (mConfig.DisableTakePositionCancel.HasValue)
                    {
                        return mConfig.DisableTakePositionCancel.Value;
                    }
                }
                return mDefaultConfig.DisableTakePositionCancel;
            }
        }

        public string WithdrawalRedirectAutoLoginURL
        {
            get
            {
                if (mConfig != null && mConfig.WithdrawalRedirectAutoLoginURL != null)
                {
                    return mConfig.WithdrawalRedirectAutoLoginURL;
                }
                return mDefaultConfig.WithdrawalRedirectAutoLoginURL;
            }
        }

        public string WithdrawalRedirect
        {
            get
            {
                // A downloaded value, even an empty string, hides the default redirect; only null
                // falls back.
                if (mConfig != null && mConfig.WithdrawalRedirect != null)
                {
                    return mConfig.WithdrawalRedirect;
                }
                return mDefaultConfig.WithdrawalRedirect;
            }
        }
        
        
        
	
	}
}
