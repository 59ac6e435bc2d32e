/*
 * Supplies a fixed application configuration through IAppConfig. The constructor fills lookup
 * tables, keyed by game ID, that hold option time formats and chart time ranges. The Get lookup
 * methods read those tables and fall back to a default entry when a key is missing; candle charts
 * ignore the game ID entirely. Every other member returns a hard-coded value, URL, null or empty
 * string. Nothing in the class changes the tables after the constructor, but some getters hand out
 * the stored collections themselves, so changes a caller makes are seen by later calls.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AssemblyCSharp
{
    public class AppConfig : IAppConfig
    {
        /// <summary>
        /// Durations are counted in milliseconds: Minute is 60,000, Hour 3,600,000 and Day
        /// 86,400,000.
        /// </summary>
        private const long Minute = 60 * 1000;

        private const long Hour = 60 * Minute;

        /// <summary>
        /// long keeps the larger spans from overflowing: 30 * Day is 2,592,000,000, beyond int's
        /// maximum of 2,147,483,647.
        /// </summary>
        private const long Day = 24 * Hour;

        /// <summary>
        /// Candle chart ranges, returned by GetTimeOptions for every game ID.
        /// </summary>
        private List<AppGraphTimeOption> mCandleGraphTimes;

        /// <summary>
        /// One shared instance; DefaultMoneyPolicyConfig returns this same object on each call.
        /// </summary>
        private AppMoneyPolicyConfig mDefaultMoneyPolicyConfig = new AppMoneyPolicyConfig(5, 2);

        /// <summary>
        /// MoneyPolicyInfo exposes this dictionary itself, not a copy, so entries a caller adds
        /// through it are seen by later reads.
        /// </summary>
        private Dictionary<string, AppMoneyPolicyConfig> mMoneyPolicyConfigs = new Dictionary<string, AppMoneyPolicyConfig>();

        /// <summary>
        /// Option time format per game ID; IDs without an entry fall back to mDefaultOptionFormat.
        /// </summary>
        private Dictionary<string, string> mOptionFormat = new Dictionary<string, string>();

        /// <summary>
        /// Keyed like mOptionFormat but read only by GetSelectedOptionFormat, so the two tables can
        /// hold different formats for the same game ID.
        /// </summary>
        private Dictionary<string, string> mSelectedOptionFormat = new Dictionary<string, string>();

        private string mDefaultOptionFormat = "HH:mm";

        /// <summary>
        /// Holds no entries here, so PersonalDetailsReadOnly returns true for every name.
        /// </summary>
        private Dictionary<string, bool> mPersonalDetailsReadOnly = new Dictionary<string,bool>();

        /// <summary>
        /// Chart ranges per game ID; GetTimeOptions relies on the "Default" entry as its fallback,
        /// so without it unknown IDs would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, List<AppGraphTimeOption>> mGraphTimes = new Dictionary<string, List<AppGraphTimeOption>>();

        public AppConfig()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each game ID can be
            // added only once per table.
            this.mOptionFormat.Add("binary", "HH:mm");
            this.mOptionFormat.Add("longTerm", "dd/MM/yy HH:mm");

            this.mSelectedOptionFormat.Add("binary", "HH:mm");
            this.mSelectedOptionFormat.Add("longTerm", "dd/MM/yy HH:mm");
            
            List<AppGraphTimeOption> defaultTimes = new List<AppGraphTimeOption>();

            // Each option pairs a label, a span built from the millisecond constants (30 * 60,000
            // = 1,800,000 here) and a one-letter code, which changes from "m" to "h" from the 8h
            // entry on.
            defaultTimes.Add(new AppGraphTimeOption("30m", 30 * Minute, "m"));
            defaultTimes.Add(new AppGraphTimeOption("1h", Hour, "m"));
            defaultTimes.Add(new AppGraphTimeOption("2h", 2 * Hour, "m"));
            defaultTimes.Add(new AppGraphTimeOption("4h", 4 * Hour, "m"));
            defaultTimes.Add(new AppGraphTimeOption("8h", 8 * Hour, "h"));
            defaultTimes.Add(new AppGraphTimeOption("12h", 12 * Hour, "h"));

            // Both keys point to the same list instance, so a change made through either key shows
            // up under the other.
            this.mGraphTimes.Add("Default", defaultTimes);
            this.mGraphTimes.Add("binary", defaultTimes);
            this.mCandleGraphTimes = new List<AppGraphTimeOption>();
            // Labels M, H and D map to spans of 1 hour, 2 days and 30 days, with codes "m", "h"
            // and "d".
            this.mCandleGraphTimes.Add(new AppGraphTimeOption("M", Hour, "m"));
            this.mCandleGraphTimes.Add(new AppGraphTimeOption("H", 2 * Day, "h"));
            this.mCandleGraphTimes.Add(new AppGraphTimeOption("D", 30 * Day, "d"));

            List<AppGraphTimeOption> longTermTimes = new List<AppGraphTimeOption>();

            // Long-term ranges run from 2 to 7 days, and the code letter switches from "h" to "d"
            // from 5 days on.
            longTermTimes.Add(new AppGraphTimeOption("2d", 2 * Day, "h"));
            longTermTimes.Add(new AppGraphTimeOption("3d", 3 * Day, "h"));
            longTermTimes.Add(new AppGraphTimeOption("4d", 4 * Day, "h"));
            longTermTimes.Add(new AppGraphTimeOption("5d", 5 * Day, "d"));
            longTermTimes.Add(new AppGraphTimeOption("6d", 6 * Day, "d"));
            longTermTimes.Add(new AppGraphTimeOption("7d", 7 * Day, "d"));

            // longTerm gets its own list, separate from the one shared by Default and binary.
            this.mGraphTimes.Add("longTerm", longTermTimes);
        }

        public float AssetRetryTime
        {
            get
            {
                return 10f;
            }
        }

        public string CountDownFormat
        {
            get
            {
                return "mm:ss";
            }
        }

        public string DefaultCurrency
        {
            get
            {
                return "USD";
            }
        }

        public int PositionNoCancelTime
        {
            get
            {
                return 2000;
            }
        }

        public int PositionCancelTime
        {
            get
            {
                return 3000;
            }
        }

        public int DefaultCurrencyTailDigits
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// The embedded \n splits the result over two lines, with the date on the first and HH:mm
        /// on the second.
        /// </summary>
        public string SplitSimpleDateFormat
        {
            get
            {
                return "yyyy-MM-dd\nHH:mm";
            }
        }

        public string SplitSimpleDateWithSecondsFormat
        {
            get
            {
                return "yyyy-MM-dd\nHH:mm:ss";
            }
        }

        public string SimpleDateFormat
        {
            get
            {
                return "yyyy-MM-dd HH:mm";
            }
        }

        public string DateOnlyFormat
        {
            get
            {
                return "yyyy-MM-dd";
            }
        }

        /// <summary>
        /// h is a 12-hour clock without a leading zero, and tt adds the culture's AM/PM designator,
        /// unlike the 24-hour HH used elsewhere.
        /// </summary>
        public string ConfirmationDialogTimeFormat
        {
            get
            {
                return "(h:mm tt) d-MMM-yy";
            }
        }

        public int SellReloadtime
        {
            get
            {
                return 3000;
            }
        }

        public AppMoneyPolicyConfig DefaultMoneyPolicyConfig
        {
            get
            {
                return this.mDefaultMoneyPolicyConfig;
            }
        }
        
        /// <summary>
        /// Typed as IDictionary, which still lets callers add and remove entries in the stored
        /// dictionary.
        /// </summary>
        public IDictionary<string, AppMoneyPolicyConfig> MoneyPolicyInfo
        {
            get
            {
                return this.mMoneyPolicyConfigs;
            }
        }

        /// <summary>
        /// Falls back to mDefaultOptionFormat for IDs without an entry: "longTerm" gives "dd/MM/yy
        /// HH:mm", but an unlisted ID gives "HH:mm". A null gameId makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public string GetSelectedOptionFormat(string gameId)
        {
            string result = null;

            if (this.mSelectedOptionFormat.TryGetValue(gameId, out result))
            {
                return result;
            }
            
            return this.mDefaultOptionFormat;
        }

        /// <summary>
        /// Same lookup and fallback as GetSelectedOptionFormat, but against mOptionFormat.
        /// </summary>
        public string GetOptionFormat(string gameId)
        { 
            string result = null;

            if (this.mOptionFormat.TryGetValue(gameId, out result))
            {
                return result;
            }

            return this.mDefaultOptionFormat;
        }

        /// <summary>
        /// An exact, case-sensitive "Candle" returns the candle list whatever the gameId, so
        /// "candle" does not match. Otherwise an unknown gameId gets the "Default" list, and a null
        /// gameId throws. Both paths return the stored list, not a copy.
        /// </summary>
        public IEnumerable<AppGraphTimeOption> GetTimeOptions(string gameId, string graphType)
        {
            if (graphType == "Candle")
            {
                return this.mCandleGraphTimes;
            }

            List<AppGraphTimeOption> result = null;

            if (!this.mGraphTimes.TryGetValue(gameId, out result))
            {
                result = this.mGraphTimes["Default"];
            }

            return result;
        }

        public string CalendarMonthFormat
        {
            get
            {
                return "MMM yyyy";
            }
        }

        /// <summary>
        /// A name with no entry counts as read-only (true); only an explicit false entry makes the
        /// details editable.
        /// </summary>
        public bool PersonalDetailsReadOnly(string name)
        {
            bool result;
            
            if (!this.mPersonalDetailsReadOnly.TryGetValue(name, out result))
            {
                return true;
            }

            return result;
        }

        public string WithdrawlPaymentMethod
        {
            get
            {
                return "creditCard";
            }
        }

        public string ExpiryDateFormat
        {
            get
            {
                return "HH:mm:ss";
            }
        }
        
        /// <summary>
        /// Language codes are compared exactly and case-sensitively: "cn" picks the zh-hans
        /// (Simplified Chinese) path, "zh" the zh-hant (Traditional Chinese) path, and anything
        /// else, including null or "CN", gets the unprefixed URL.
        /// </summary>
        public string GetAssetIndexUrl(string language)
        {
            if (language == "cn")
            {
                return "http://content.example/zh-hans/asset-index-json/";
            }
            else if (language == "zh")
            {
                    return "http://content.example/zh-hant/asset-index-json/";
            }
            return "http://content.example/asset-index-json/";
        }

        /// <summary>
        /// Uses the same language-to-path mapping as GetAssetIndexUrl.
        /// </summary>
        public string GetFaqUrl(string language)
        {
            if (language == "cn")
            {
                return "http://content.example/zh-hans/faq-json/";
            }
            else if (language == "zh")
            {
                return "http://content.example/zh-hant/faq-json/";
            }
            return "http://content.example/faq-json/";
        }

        public bool HasAssetIndex
        {
            get
            {
                return true;
            }
        }

        public bool HasFaq
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Composite format whose "0." specifier rounds to a whole number, so 12.6 formats as
        /// "13%".
        /// </summary>
        public string PercentFormat
        {
            get
            {
                return "{0:0.}%";
            }
        }

        /// <summary>
        /// The language argument is ignored; each enumeration creates three new feed objects in a
        /// fixed order.
        /// </summary>
        public IEnumerable<AppSyndicationDataObject> GetAvailableSyndications(string language)
        {
            yield return new AppSyndicationDataObject("NBC", "http://feeds.nbcnews.com/feeds/topstories");
            yield return new AppSyndicationDataObject("CBC", "http://rss.cbc.ca/lineup/topstories.xml");
            yield return new AppSyndicationDataObject("Reuters", "http://feeds.reuters.com/reuters/topNews");
        }

        /// <summary>
        /// Unset values here are sometimes string.Empty and sometimes null (for example
        /// ForceCurrency), so callers should test them with string.IsNullOrEmpty.
        /// </summary>
        public string GetPasswordAuthUrl(string language)
        {
            return string.Empty;
        }

        public string GetCurrentSkin(string locale)
        {
            return "Default";
        }

        public string GetTermsUrl(string locale)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the same URL for every id.
        /// </summary>
        public string RegulationForCustomerId(string id)
        {
            return "http://platform.example/appProxy/platform.html";
        }

        public bool AllowNonRegulator
        {
            get
            {
                return true;
            }
        }

        public string GraphShortDateFormat
        {
            get
            {
                return "HH:mm";
            }
        }

        /// <summary>
        /// Puts \n then \r between the time and the day/month. In .NET custom formats, '/' is
        /// replaced by the culture's date separator and ':' by its time separator.
        /// </summary>
        public string GraphLongDateFormat
        {
            get
            {
                return "HH:mm\n\rdd/MM";
            }
        }

        /// <summary>
        /// Every game reports as visible; the name is not checked.
        /// </summary>
        public bool IsGameVisible(string name)
        {
            return true;
        }

        public string MinVersion
        {
            get
            {
                return "0.0.0";
            }
        }

		public string DialogVersion
		{ 
            get
            {
                return "0.0.0";
            }
        }

        public bool IsDisabled(string productName)
        {
            return false;
        }

        public bool IsCancelDisabled(string productName)
        {
            return false;
        }

        public bool HasDepositType(string depositeTypeName)
        {
            return false;
        }

        public bool IsRtl(string language)
        {
            return false;
        }

        public string ForceCurrency
        {
            get
            {
                return null;
            }
        }

        public int ForcedCountryCode
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// yield break produces an empty sequence, never null, so callers can enumerate it without
        /// a null check.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> ForcedExtraFields
        {
            get
            {
                yield break;
            }
        }

        public string ForcedBirthdayFormat
        {
            get
            {
                return null;
            }
        }

        public int ConfirmationCountDownTime
        {
            get
            {
                return 3;
            }
        }

        public bool PreConfirmation(string gameName)
        {
            return true;
        }

        public bool ShowBankingHistory
        {
            get
            {
                return true;
            }
        }

        public bool AllowLanguageSelect
        {
            get
            {
                return true;
            }
        }

        public bool AllowLanguageByIP
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Comma-separated list whose "cn" and "zh" codes match the branches in GetAssetIndexUrl
        /// and GetFaqUrl.
        /// </summary>
        public string OverrideSupportedLanguages
        {
            get
            {
                return "en,cn,zh";
            }
        }

        public string CampaignId
        {
            get
            {
                return null;
            }
        }

        public string SubCampaignId
        {
            get
            {
                return null;
            }
        }

        public string NewVersionUrl
        {
            get
            {
                return string.Empty;
            }
        }

        public bool ForcedLoginScreen
        {
            get
            {
                return false;
            }
        }

        public bool ShowNewAccountBirthday
        {
            get
            {
                return false;
            }
        }

        public bool ShowNewAccountGender
        {
            get
            {
                return false;
            }
        }

        public bool ShowNewAccountPersonalId
        {
            get
            {
                return false;
            }
        }
        
        public bool ShowAcceptTerms
        {
            get
            {
                return true;
            }
        }
        
        public bool ShowCandle
        {
            get
            {
                return true;
            }
        }

        public string UnsecureDepositeRedirect 
        {
            get
            {
                return null;
            }
        }
        
        public bool UnsecureDepositeRedirectIncludeCustomerId
        {
            get
            {
                return false;
            }
        }

        public string GetPlatformUrl(string name)
        {
            return null;
        }

        public string GetActionUrl(string name)
        {
            return null;
        }

        public int LogLevel
        {
            get
            {
                return 1;
            }
        }
        
        public string ForceWebOpenAccountUrl 
        {
            get
            {
                return string.Empty;
            }
        }
        
        public bool AvoidPreClickPost 
        {
            get
            {
                return false;
            }
        }

        public string ForgotPasswordRedirectUrl 
        {
            get
            {
                return null;
            }
        }
        
        public bool AccountNumberGui 
        {
            get
            {
                return false;
            }
        }

        public bool HideDepositOption 
        {
            get
            {
                return false;
            }
        }
        
        public bool HideWithdrawalOption 
        {
            get
            {
                return false;
            }
        }
        
        public bool loginByCustomerId 
        {
            get
            {
                return false;
            }
        }
        
        public string depositTypes
        {
            get
            {
                return "creditCard";
            }
        }
        
        public string redirectCompleteRegulationURL 
        {
            get
            {
                return null;
            }
        }

        public bool HideOpenAccount 
        {
            get
            {
                return false;
            }
        }
        
        public bool ForceLocalRegulation 
        {
            get
            {
                return false;
            }
        }
        
        public bool SkipSSLCheck 
        {
            get
            {
                return false;
            }
        }
        
        public string StreamerUrl 
        {
            get
            {
                return "http://streamer.example";
            }
        }

        /// <summary>
        /// Like the other redirect URLs in this class, the auto-login redirects return null.
        /// </summary>
        public string DepositRedirectAutoLoginURL 
        {
            get
            {
                return null;
            }
        }
        
        public string RegulationRedirectAutoLoginURL 
        {
            get
            {
                return null;
            }
        }
        
        public bool HideForgotPassword 
        {
            get
            {
                return false;
            }
        }
        
        public bool HideChangePassword 
        {
            get
            {
                return false;
            }
        }
        
        public bool DisableTakePositionCancel 
        {
            get
            {
                return false;
            }
        }
        
        public string WithdrawalRedirectAutoLoginURL 
        {
            get
            {
                return null;
            }
        }
        
        public string WithdrawalRedirect 
        {
            get
            {
                return null;
            }
        }
    }
}
