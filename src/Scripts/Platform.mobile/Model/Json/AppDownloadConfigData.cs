/*
 * Plain data classes for the downloaded app configuration. AppDownloadConfigData is the top level
 * and reaches the nested MobileConfig through mobileSettings, and MobileConfig in turn holds the
 * smaller App…Data sections declared below. None of these classes has methods: values are read
 * through getters with private setters. Nullable types let a missing value read as null instead of
 * a default, and parts whose shape is left open are kept as raw LitJson.JsonData for callers to
 * interpret.
 */
namespace AssemblyCSharp
{
    /// <summary>
    /// Top-level settings object whose flat properties mix text formats, flags, numeric timings and
    /// raw JSON sections.
    /// </summary>
    public class AppDownloadConfigData : IJsonParsable
    {

        public string ForceWebLoginUrl{ get; private set; }

        /// <summary>
        /// Nested section typed as MobileConfig. It is null when not supplied, so reading its
        /// members needs a null check first.
        /// </summary>
        public MobileConfig mobileSettings{ get; private set; }

        /// <summary>
        /// Kept as raw JsonData rather than a typed class, so the caller must read any structure it
        /// has.
        /// </summary>
        public LitJson.JsonData Syndications { get; private set; }

        /// <summary>
        /// These numeric settings are nullable, so null means the value was not supplied, which
        /// differs from a supplied 0.
        /// </summary>
        public int? SellReloadtime{ get; private set; }

        public int? PositionNoCancelTime{ get; private set; }

        public int? PositionCancelTime { get; private set; }

        public string CountDownFormat { get; private set; }

        /// <summary>
        /// The only float-typed value among these settings classes; the other numbers are int? or
        /// long?.
        /// </summary>
        public float? AssetRetryTime{ get; private set; }

        public string PercentFormat { get; private set; }

        public LitJson.JsonData MoneyPolicyInfo { get; private set; }

        public string ConfirmationDialogTimeFormat { get; private set; }

        public string SplitSimpleDateFormat{ get; private set; }

        public string SplitSimpleDateWithSecondsFormat{ get; private set; }

        public string SimpleDateFormat{ get; private set; }

        public string ExpiryDateFormat{ get; private set; }

        public string DateOnlyFormat{ get; private set; }

        public string DefaultCurrency { get; private set; }

        /// <summary>
        /// Nullable int, so a missing tail-digit count reads as null rather than 0.
        /// </summary>
        public int? DefaultCurrencyTailDigits { get; private set; }

        /// <summary>
        /// OptionFormat, SelectedOptionFormat and TimeOptions stay raw JsonData, beside the
        /// DefaultOptionFormat string.
        /// </summary>
        public LitJson.JsonData OptionFormat { get; private set; }

        public LitJson.JsonData SelectedOptionFormat { get; private set; }

        public LitJson.JsonData TimeOptions { get; private set; }

        public string DefaultOptionFormat { get; private set; }

        public string CalendarMonthFormat { get; private set; }

        public string WithdrawlPaymentMethod { get; private set; }

        public LitJson.JsonData PersonalDetailsReadOnly { get; private set; }

        /// <summary>
        /// bool? flags such as this one have three states: true, false, and null when not supplied.
        /// </summary>
        public bool? HasAssetIndex { get; private set; }

        public bool? HasFaq { get; private set; }

        public LitJson.JsonData AssetIndexUrl { get; private set; }

        public LitJson.JsonData FaqUrl { get; private set; }

        public LitJson.JsonData SkinData { get; private set; }

        public string DefaultSkin { get; private set; }

        public LitJson.JsonData TermsUrl { get; private set; }

        /// <summary>
        /// DefualtTermsUrl is a plain string kept beside the raw TermsUrl JsonData.
        /// </summary>
        public string DefualtTermsUrl { get; private set; }

        public bool? AllowNonRegulator { get; private set; }

        public string RelationForCustomerId { get; private set; }

        public string GraphShortDateFormat { get; private set; }

        public bool? ShowNewAccountBirthday { get; private set; }

        public bool? ShowNewAccountGender { get; private set; }

        public bool? ShowNewAccountPersonalId { get; private set; }

        public bool? ShowAcceptTerms { get; private set; }

        public string GraphLongDateFormat { get; private set; }

        public string MinVersion { get; private set; }

        public string NewVersionUrl { get; private set; }

        public string DialogVersion { get; private set; }

        public string OverrideSupportedLanguages { get; private set; }

        public bool? ShowCandle { get; private set; }

        public string UnsecureDepositeRedirect{ get; private set; }

        /// <summary>
        /// A plain bool, unlike the nullable flags around it, so it reads false when never set and
        /// a missing value cannot be told apart from false.
        /// </summary>
        public bool UnsecureDepositeRedirectIncludeCustomerId { get; private set; }

        public string DefaultLanguage { get; private set; }

        public LitJson.JsonData ActionUrls { get; private set; }

        public LitJson.JsonData PlatformUrls { get; private set; }

        public int? LogLevel { get; private set; }

        public string ForceWebOpenAccountUrl { get; private set; }

        public bool? AvoidPreClickPost { get; private set; }

        public string ForgotPasswordRedirectUrl { get; private set; }

        public bool? AccountNumberGui { get; private set; }

        public bool? HideDepositOption { get; private set; }

        public bool? HideWithdrawalOption { get; private set; }

        public bool? loginByCustomerId { get; private set; }

        /// <summary>
        /// Has the same name and string type as AppFundsData.depositTypes, but the two are separate
        /// values in different sections.
        /// </summary>
        public string depositTypes { get; private set; }

        public string redirectCompleteRegulationURL { get; private set; }

        public bool? HideOpenAccount { get; private set; }

        public bool? ForceLocalRegulation { get; private set; }

        public bool? SkipSSLCheck { get; private set; }

        public string StreamerUrl { get; private set; }

        /// <summary>
        /// PasswordAuthUrl is raw JsonData, unlike the plain string redirect URLs next to it.
        /// </summary>
        public LitJson.JsonData PasswordAuthUrl { get; private set; }

        public string DepositRedirectAutoLoginURL { get; private set; }

        public string RegulationRedirectAutoLoginURL { get; private set; }

        public bool? HideForgotPassword { get; private set; }

        public bool? HideChangePassword { get; private set; }

        public bool? DisableTakePositionCancel { get; private set; }

        public string WithdrawalRedirectAutoLoginURL { get; private set; }

        public string  WithdrawalRedirect { get; private set; }
    }

    /// <summary>
    /// Account section; each of its values is nullable or a reference, so a missing value reads as
    /// null.
    /// </summary>
    public class AppAccountData : IJsonParsable
    {

        /// <summary>
        /// Typed long? rather than int?, so it can hold values beyond the int range.
        /// </summary>
        public long? tokenMaxExpirationInterval { get; private set; }

        public string personalDetailsEditableFields { get; private set; }

    }

    /// <summary>
    /// Holds only nested sections, and either one may be null when not supplied.
    /// </summary>
    public class AppAdditionalFeaturesData : IJsonParsable
    {

        public AppForceAppUpdateMechanizmData forceAppUpdateMechanizmD { get; private set; }

        public AppAnalyticsData analitycs { get; private set; }

    }

    /// <summary>
    /// Holds the flurry section as an AppFlurryData.
    /// </summary>
    public class AppAnalyticsData : IJsonParsable
    {

        public AppFlurryData flurry { get; private set; }

    }

    /// <summary>
    /// Protocol, host and path are kept as separate strings; no combined form is built here.
    /// </summary>
    public class AppApiData : IJsonParsable
    {

        public string protocol { get; private set; }

        public string host { get; private set; }

        public string path { get; private set; }

    }

    /// <summary>
    /// All seven values are plain strings, and this class does not check them.
    /// </summary>
    public class AppFacebookFeedParamsData : IJsonParsable
    {

        public string pictureLink { get; private set; }

        public string link { get; private set; }

        public string linkName { get; private set; }

        public string captionText { get; private set; }

        public string descriptionText { get; private set; }

        public string actionTitle { get; private set; }

        public string actionLink { get; private set; }

    }

    /// <summary>
    /// Both ids are int?, so either can be missing without the other.
    /// </summary>
    public class AppFlurryData : IJsonParsable
    {

        public int? iPhoneId { get; private set; }

        public int? AndroidId { get; private set; }

    }

    /// <summary>
    /// A single string value, null when missing.
    /// </summary>
    public class AppForceAppUpdateMechanizmData : IJsonParsable
    {

        public string download { get; private set; }

    }

    public class AppFundsData : IJsonParsable
    {

 
        public string depositTypes { get; private set; }

        public bool? bankingHistoryEnabled { get; private set; }

    }

    /// <summary>
    /// languages and languagesRTL stay raw JsonData, and the two bool? flags beside them are null
    /// when missing.
    /// </summary>
    public class AppLocalizationData : IJsonParsable
    {

        public bool? allowLocalization { get; private set; }

        public LitJson.JsonData languages { get; private set; }

        public LitJson.JsonData languagesRTL { get; private set; }

        public bool? allowLanguageByIP { get; private set; }

    }

    /// <summary>
    /// Declares no members; as MobileConfig.MP4 it holds no values of its own.
    /// </summary>
    public class AppMP4Data : IJsonParsable
    {

    }

    /// <summary>
    /// New-account section in which forcedExtraFields stays raw JsonData while the other values are
    /// typed.
    /// </summary>
    public class AppNewAccountData : IJsonParsable
    {

 
        public int? campaign { get; private set; }

        public int? subCampaign { get; private set; }

        public string defaultCurrency { get; private set; }

        public int? forcedCountry{ get; private set; }

        public string forcedBirthdayFormat{ get; private set; }

        public string forcedCurrency{ get; private set; }

        public LitJson.JsonData forcedExtraFields { get; private set; }

        public bool? hasRegulationLogin { get; private set; }
    }

    public class AppRedirectData : IJsonParsable
    {

        public string redirectOpenAccountURL { get; private set; }

        public string redirectRegulationURL { get; private set; }

        public string redirectForgetPasswordURL { get; private set; }

        public string redirectDepositURL { get; private set; }

        public string redirectOpenTermsOfUse { get; private set; }

        public string redirectContactUsURL { get; private set; }

        /// <summary>
        /// The only non-string value in this section, nullable like the other flags.
        /// </summary>
        public bool? classicUrl { get; private set; }

    }

    /// <summary>
    /// Site section in which timeZone is a long? and all other values are strings.
    /// </summary>
    public class AppSiteData : IJsonParsable
    {

        public string protocol { get; private set; }

        public string host { get; private set; }

        public string captchaImage { get; private set; }

        public string openAccountController { get; private set; }

        public string forgotPasswordController { get; private set; }

        public string platformAjax { get; private set; }

        public long? timeZone { get; private set; }

    }

    public class AppSocialSettingsData : IJsonParsable
    {

        /// <summary>
        /// Held as long? rather than a string, so the value must fit the long range.
        /// </summary>
        public long? facebookAppId { get; private set; }

        public bool? facebookAllowShareToFeed { get; private set; }

        /// <summary>
        /// A nested AppFacebookFeedParamsData, null when missing.
        /// </summary>
        public AppFacebookFeedParamsData facebookFeedParams { get; private set; }

    }

    public class AppStreamerData : IJsonParsable
    {

        /// <summary>
        /// alternativePorts is a single string while mainPort is int?, so any list of ports stays
        /// in text form here.
        /// </summary>
        public string alternativePorts { get; private set; }

        public int? mainPort { get; private set; }

        public string alternativeStreamerUrl { get; private set; }

    }

    /// <summary>
    /// Four string settings, each null when missing.
    /// </summary>
    public class AppTrackingData : IJsonParsable
    {

        public string serviceName { get; private set; }

        public string advertiserId { get; private set; }

        public string conversionKey { get; private set; }

        public string trackedEvents { get; private set; }

    }


    /// <summary>
    /// Trade settings section in which the product lists are strings and the two timing values are
    /// int?.
    /// </summary>
    public class AppTradeSettingsData : IJsonParsable
    {

        public string disabledProducts { get; private set; }

        public string disableCancelInProducts { get; private set; }

        /// <summary>
        /// Nullable, so null means no value was supplied rather than a zero.
        /// </summary>
        public int? disableCancelForRequestsLongerThan { get; private set; }

        public int? openPositionConfirmationScreenCountDown { get; private set; }

        public string preconfirmationPopUp { get; private set; }
    }
}
