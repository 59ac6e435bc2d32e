/*
 * Exposes the application's configuration as read-only values and lookups: display formats, money
 * policies, feature and visibility toggles, redirect and service URLs, and forced registration
 * defaults. Many lookups are keyed by a game id, a product or game name, or a language or locale
 * code, so one configuration can vary per product and per language. Every member is a getter or a
 * method, so nothing here can be set through this contract.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IAppConfig {
		int SellReloadtime { get; }
		string CountDownFormat { get; }
		float AssetRetryTime { get; }
		string PercentFormat { get; }
		/// <summary>
		/// Money policies come as one default config plus a string-keyed map of further configs.
		/// </summary>
		AppMoneyPolicyConfig DefaultMoneyPolicyConfig { get; }
		IDictionary<String, AppMoneyPolicyConfig> MoneyPolicyInfo { get; }
		String ConfirmationDialogTimeFormat { get; }
		String SplitSimpleDateFormat { get; }
		String SimpleDateFormat { get; }
		String SplitSimpleDateWithSecondsFormat { get; }
		String ExpiryDateFormat { get; }
		String DateOnlyFormat { get; }
		String DefaultCurrency { get; }
		int DefaultCurrencyTailDigits { get; }
		/// <summary>
		/// Option display formats are chosen separately for each game id.
		/// </summary>
		string GetOptionFormat(string gameId);
		string GetSelectedOptionFormat(string gameId);
		/// <summary>
		/// The available time options depend on both the game id and a graph type string.
		/// </summary>
		IEnumerable<AppGraphTimeOption> GetTimeOptions(string gameId, string graphType);
		string CalendarMonthFormat { get; }
		string WithdrawlPaymentMethod { get; }
		bool PersonalDetailsReadOnly(string name);

		/**
		* Exposes whether a static URL is available somewhere for the asset index data,
		* And, if so, the URL.
		*/
		bool HasAssetIndex { get; }
		/// <summary>
		/// HasFaq pairs with GetFaqUrl the way HasAssetIndex pairs with GetAssetIndexUrl, and both
		/// URLs are chosen by language.
		/// </summary>
		bool HasFaq { get; }

		string GetAssetIndexUrl(String language);
		string GetFaqUrl(String language);

		IEnumerable<AppSyndicationDataObject> GetAvailableSyndications( String language );

		string GetPasswordAuthUrl(string languageCode);
		string GetCurrentSkin(string locale);
		string GetTermsUrl(string locale);
		bool IsGameVisible(String name);

		bool AllowNonRegulator { get; }
		string RegulationForCustomerId(string id);

		string GraphShortDateFormat { get; }
		string GraphLongDateFormat { get; }

		string OverrideSupportedLanguages { get; }
		string MinVersion { get; }
		string DialogVersion { get; }
		bool ForcedLoginScreen { get; }
		string  ForceCurrency { get; }
		int ForcedCountryCode { get; }
		IEnumerable<KeyValuePair<string, string>> ForcedExtraFields { get; }
		string ForcedBirthdayFormat { get; }

		/// <summary>
		/// Product-keyed switches for disabling and for cancel-disabling, next to integer countdown
		/// and no-cancel times.
		/// </summary>
		bool IsDisabled(String productName);
		bool IsCancelDisabled(string productName );
		int ConfirmationCountDownTime { get; }

		bool PreConfirmation(String gameName);
		int PositionNoCancelTime { get; }
		bool ShowBankingHistory { get; }
		bool HasDepositType(String depositeTypeName);
		bool AllowLanguageSelect { get; }
		bool AllowLanguageByIP { get; }
		bool IsRtl( String language );
		string CampaignId { get; }
		string SubCampaignId { get; }
		string NewVersionUrl { get; }
		String UnsecureDepositeRedirect { get; }
		bool UnsecureDepositeRedirectIncludeCustomerId { get; }
		bool ShowNewAccountBirthday { get; }
		bool ShowNewAccountPersonalId { get; }
		bool ShowNewAccountGender { get; }
		bool ShowAcceptTerms { get; }
		/// <summary>
		/// Named URL lookups, one for platform endpoints and one for actions.
		/// </summary>
		String GetPlatformUrl(String name);
		String GetActionUrl(string name);
		bool ShowCandle { get; }
		int LogLevel { get; }
		String ForceWebOpenAccountUrl { get; }
		bool AvoidPreClickPost { get; }
		string ForgotPasswordRedirectUrl { get; }
		bool AccountNumberGui { get; }
		bool HideDepositOption { get; }
		bool HideWithdrawalOption { get; }
		/// <summary>
		/// These three members have lower-case initials unlike the rest, and any implementation
		/// must use exactly these names.
		/// </summary>
		bool loginByCustomerId { get; }
		string depositTypes { get; }
		string redirectCompleteRegulationURL { get; }
		bool HideOpenAccount { get; }
		bool ForceLocalRegulation { get; }
		bool SkipSSLCheck { get;}
		string StreamerUrl{ get;}
		string DepositRedirectAutoLoginURL {get;}
		string RegulationRedirectAutoLoginURL {get;}
		bool HideForgotPassword { get;}
		bool HideChangePassword { get;}
		bool DisableTakePositionCancel { get;}
		string WithdrawalRedirectAutoLoginURL {get;}
		string WithdrawalRedirect {get;}

	}
}
