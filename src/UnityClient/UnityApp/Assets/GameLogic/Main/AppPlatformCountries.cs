/*
 * Declares the JSON-parsable data shapes for countries, states, currencies, settings, deposits,
 * regulation and server time. Most are property bags whose setters are private, so callers can
 * only read them. Nullable value types hold null when no value was set, and ConfigMerger treats
 * that null as a cue to take the other object's value. Three classes are cache items whose expiry
 * and invalid times are DateTime.MaxValue, so PlatformCache.CheckUpdateAll never re-requests them
 * by age. A few classes add behaviour: name lookup through INameString, and a cached,
 * currency-scaled amount list for deposits.
 */
using System;

using UnityEngine;

namespace AssemblyCSharp
{
	public class AppPlatformCountires : ICacheItem, IJsonParsable
	{
		#region Public Methods and Operators

		/// <summary>
		/// MaxValue is never earlier than a real time, so the expiry comparison in
		/// PlatformCache.CheckUpdateAll never triggers a new request for this item.
		/// </summary>
		public DateTime GetExpiryTime()
		{
            return DateTime.MaxValue;
		}

		public DateTime GetInvalidTime()
		{
            return DateTime.MaxValue;
		}

		/// <summary>
		/// Backing flag for SetRequestInProgress and IsRequestInProgress.
		/// </summary>
		private bool mRequest;
		public void SetRequestInProgress(bool value){
			this.mRequest=value;
		}
		public bool IsRequestInProgress(){
			return this.mRequest;
		}

		#endregion

		#region Public Properties

		public AppPlatformCountriesInnerData data { get; private set; }

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Returns the countries array itself, not a copy, and throws a NullReferenceException if
		/// data was never filled.
		/// </summary>
		public AppPlatformCountryObject[] GetCountries()
		{
			return data.countries;
		}

		#endregion
	}

	public class AppPlatformCountriesInnerData : IJsonParsable
	{
		#region Public Properties

		public AppPlatformCountryObject[] countries { get; private set; }

		public AppPlatformStateObject[] states { get; private set; }

		#endregion
	}

	public class AppPlatformCountryObject : INameString, IJsonParsable
	{
		#region Public Methods and Operators

		public string GetName()
		{
			return this.name;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Null here means no value was set, which is distinct from 0.
		/// </summary>
		public int? id { get; private set; }

		public string iso { get; private set; }

		public string name { get; private set; }

		public string iso3 { get; private set; }

		public int? numcode { get; private set; }

		public bool? block { get; private set; }

		public bool? allowRegistration { get; private set; }

		public string prefix { get; private set; }

		public string defaultLang { get; private set; }

		/// <summary>
		/// Kept as raw JsonData rather than a typed list, so callers must read its structure
		/// themselves.
		/// </summary>
		public LitJson.JsonData assetTypes { get; private set; }

		public int? parentId { get; private set; }

		public bool? isRegulated { get; private set; }

		public string nationality { get; private set; }

		#endregion
	}

	public class AppPlatformCurrencyObject : INameString
	{
		#region Constructors and Destructors

		/// <summary>
		/// Key and Value come straight from the caller; GetName returns Value, so a name list shows
		/// Value and not Key.
		/// </summary>
		public AppPlatformCurrencyObject(string key, string value)
		{
			this.Key = key;
			this.Value = value;
		}

		#endregion

		#region Public Properties

		public string Key { get; private set; }

		public string Value { get; private set; }

		#endregion

		#region Public Methods and Operators

		public string GetName()
		{
			return this.Value;
		}

		#endregion
	}

	public class AppPlatformSettings : ICacheItem, IJsonParsable
	{
		#region Public Methods and Operators

		public DateTime GetExpiryTime()
		{
            return DateTime.MaxValue;
		}

		public DateTime GetInvalidTime()
		{
            return DateTime.MaxValue;
		}

		private bool mRequest;
		public void SetRequestInProgress(bool value){
			this.mRequest=value;
		}
		public bool IsRequestInProgress(){
			return this.mRequest;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// rolloverPercentage and forexBuyMeOutEnabled are non-nullable, so they read as 0 and
		/// false when never set, and ConfigMerger cannot fall back for them.
		/// </summary>
		public decimal rolloverPercentage { get; private set; }

		public string siteName { get; private set; }

		public long? timezone { get; private set; }

		public bool? MTPlatform { get; private set; }

		public LitJson.JsonData country { get; private set; }

		public LitJson.JsonData currencies { get; private set; }

		public LitJson.JsonData currencySigns { get; private set; }

		public AppPlatfromLanguageSettings languages { get; private set; }

		public bool? lastDayOptionRollover { get; private set; }

		public int? lastRolloverInterval { get; private set; }

		/// <summary>
		/// If these nested settings types implement IJsonParsable, ConfigMerger merges them
		/// property by property instead of replacing them whole.
		/// </summary>
		public MobileConfig mobileSettings { get; private set; }

		public AppDownloadConfigData downloadSettings { get; private set; }

		public int? numberOfRolloversAllowed { get; private set; }

		public AppPlatformMultiplierSettings oneTouchMultiplier { get; private set; }

		public LitJson.JsonData creditCards { get; private set; }

        public LitJson.JsonData minPositionVip { get; private set; }

        public LitJson.JsonData maxPositionVip { get; private set; }

		public LitJson.JsonData regularPositionMax { get; private set; }

		public LitJson.JsonData regularPositionMin { get; private set; }

		public bool? sixtyDisabled { get; private set; }

		public LitJson.JsonData sixtySecondCurrencyMultipliers { get; private set; }

		public LitJson.JsonData sixtySecondsExpiryTime { get; private set; }

		public LitJson.JsonData sixtySecondsLossMultipliers { get; private set; }

		public LitJson.JsonData sixtySecondsProfitMultipliers { get; private set; }

		public string StreamerUrl { get; private set; }

		public long? timezoneoffset { get; private set; }

		public long? longTermOptionMinLength { get; private set; }

        public decimal? forexExitRatesStepPercantage { get; private set; }

        public LitJson.JsonData forexMultipliers { get; private set; }

		public bool forexBuyMeOutEnabled  { get; private set; }

		public AppPlatformSpotstreamerObject spotstreamer { get; private set; }

		public string platfromDefaultCurrency { get; private set; }

		#endregion
	}

	public class AppPlatformSpotstreamerObject : IJsonParsable
	{
		#region Public Properties

		public string url { get; private set; }

		#endregion
	}

	public class AppPlatformStateItem : INameString
	{
		#region Constructors and Destructors

		/// <summary>
		/// Built directly from ids and a name rather than parsed from JSON; GetName returns
		/// StateName.
		/// </summary>
		public AppPlatformStateItem(int country, int stateId, string stateName)
		{
			this.CountryId = country;
			this.StateId = stateId;
			this.StateName = stateName;
		}

		#endregion

		#region Public Properties

		public int CountryId { get; private set; }

		public int StateId { get; private set; }

		public string StateName { get; private set; }

		#endregion

		#region Public Methods and Operators

		public string GetName()
		{
			return this.StateName;
		}

		#endregion
	}

	public class AppPlatformStateObject : IJsonParsable
	{
		#region Public Properties

		public int? countryId { get; private set; }

		/// <summary>
		/// States for the country identified by countryId, left as raw JsonData.
		/// </summary>
		public LitJson.JsonData states { get; private set; }

		#endregion
	}

	public class AppPlatformStreamerSettings : IJsonParsable
	{
		#region Public Properties

		public string alternativeStreamerUrl { get; private set; }

		#endregion
	}

	/// <summary>
	/// One flag per product, each nullable, so an unset product reads as null rather than false.
	/// </summary>
	public class AppPlatfromAbuseCancelObject : IJsonParsable
	{
		#region Public Properties

		public bool? sixtySeconds { get; private set; }

		public bool? binary { get; private set; }

		public bool? longTerm { get; private set; }

		public bool? pairs { get; private set; }

		public bool? optionBuilder { get; private set; }

		#endregion
	}

	public class AppPlatfromDepositSettings : IJsonParsable
	{
		#region Fields

		/// <summary>
		/// Cached scaled amounts and the multiplier used to build them; -1 means no multiplier has
		/// been stored yet, although a null mAmounts already forces the first build.
		/// </summary>
		decimal[] mAmounts;

		decimal mCurrentMultiplier = -1;

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Rebuilds when nothing is cached or when the cached multiplier differs from
		/// currencyMultiplier: it parses sixtySecondsRange with GameCommon.StringToDecimalArray,
		/// stores game.CurrencyMultiplier, and multiplies each amount by it. For example, parsed
		/// amounts 10 and 25 with a multiplier of 2 become 20 and 50. The cached array itself is
		/// returned, so a caller that edits it changes later results.
		/// </summary>
		public decimal[] GetOverrideAmounts(App60SecondGame game, decimal currencyMultiplier)
		{
			if (this.mAmounts == null || this.mCurrentMultiplier != currencyMultiplier)
			{
				this.mCurrentMultiplier = game.CurrencyMultiplier;
				this.mAmounts = GameCommon.StringToDecimalArray(this.sixtySecondsRange);
				for (var i = 0; i < this.mAmounts.Length; i++)
				{
					this.mAmounts[i] *= this.mCurrentMultiplier;
				}
			}

			return this.mAmounts;
		}

		#endregion

		#region Public Properties

		public bool enableCancelWithdrawal { get; private set; }

		public LitJson.JsonData blockedProducts { get; private set; }

		public decimal? minDepositAmount { get; private set; }

		public decimal? maxDepositAmount { get; private set; }

		public decimal? minPositionAmount { get; private set; }

		public decimal? maxPositionAmount { get; private set; }

		public string sixtySecondsRange { get; private set; }

		#endregion
	}

	public class AppPlatfromLanguageSettings : IJsonParsable
	{
		#region Public Properties

		public string[] Set { get; private set; }

		public string Current { get; private set; }

		public string Default { get; private set; }

		#endregion
	}

	/// <summary>
	/// Only status is public; the remaining regulation fields stay private as raw JsonData.
	/// </summary>
	public class AppPlatfromRegulationObject : IJsonParsable
	{
		#region Fields

		private LitJson.JsonData customerData;

		private LitJson.JsonData docs;

		private LitJson.JsonData questionnaireAnswers;

		private LitJson.JsonData type;

		#endregion

		#region Public Properties

		public string status { get; private set; }

		#endregion
	}

	public class AppPlatformGeoData : IJsonParsable
	{
		#region Public Properties

		public string country { get; private set; }

		public string ip { get; private set; }

		public string phonePrefix { get; private set; }

		#endregion
	}

	public class AppPlatformServerTimeData : IJsonParsable
	{
		#region Public Properties

		public long? serverTime { get; private set; }

		public string timeZone { get; private set; }

		public long? timeZoneOffset { get; private set; }

		#endregion
	}

	/// <summary>
	/// Takes its caching state from CacheItemBase and overrides only the two times, which are again
	/// MaxValue.
	/// </summary>
	public class AppPlatformTimeData : CacheItemBase, IJsonParsable
	{
		#region Public Methods and Operators

		public override DateTime GetExpiryTime()
		{
            return DateTime.MaxValue;
		}

		public override DateTime GetInvalidTime()
		{
            return DateTime.MaxValue;
		}

		#endregion

		#region Public Properties

		public AppPlatformTimeInnerData data { get; private set; }

		#endregion
	}

	/// <summary>
	/// Groups geo data and server time under one object, reached through AppPlatformTimeData.data.
	/// </summary>
	public class AppPlatformTimeInnerData : IJsonParsable
	{
		#region Public Properties

		public AppPlatformGeoData geo { get; private set; }

		public AppPlatformServerTimeData time { get; private set; }

		#endregion
	}
}
