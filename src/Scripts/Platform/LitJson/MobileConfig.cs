/*
 * Mobile settings section reached from AppDownloadConfigData.mobileSettings. It is declared
 * outside the AssemblyCSharp namespace and imports it to reach the App…Data section types, which
 * make up most of its members. The rest are flags, a tabs string, and conversion, which is typed
 * object so its shape is not fixed here.
 */
using AssemblyCSharp;

public class MobileConfig : IJsonParsable
{
    public bool? forcedStartScreen { get; private set; }

    public string tabs{ get; private set; }

    public AppNewAccountData newAccount{ get; private set; }

    public AppStreamerData streamer{ get; private set; }

    public AppTradeSettingsData tradeSettings { get; private set; }

    public AppFundsData funds { get; private set; }

    public AppLocalizationData localization { get; private set; }

    public AppAccountData account { get; private set; }

    public AppSiteData site { get; private set; }

    public AppApiData api { get; private set; }

    public AppAdditionalFeaturesData additionalFeatures { get; private set; }

    public AppSocialSettingsData socialSettings { get; private set; }
    /// <summary>
    /// These bool? flags read null when not supplied, which differs from false.
    /// </summary>
    public bool? externalLogin{ get; private set; }

    public bool? externalOpenAccount{ get; private set; }

    public bool? hasRedirectionRegulationPage { get; private set; }

    public AppTrackingData tracking { get; private set; }

    /// <summary>
    /// Typed object, so callers must check its runtime type before using it.
    /// </summary>
    public object conversion{ get; private set; }

    public AppRedirectData redirect{ get; private set; }

    public AppMP4Data MP4 { get; private set; }
}
