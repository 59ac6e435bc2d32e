// Stands in for the trading platform's server (which can't be had here): the documents it serves by GET
// (settings, time, terms, countries, platform and customer data, graphs, expired lists, images, RSS, asset index, FAQ).
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace PlatformServer;

public static class Settings
{
	public const decimal RolloverPercentage = 20, MinDeposit = 50, MaxDeposit = 10000, MinWithdrawal = 10;
	public static readonly Dictionary<string, string> Currencies = new() { ["USD"] = "USD", ["EUR"] = "EUR" }; // named by their codes: the client shows a customer's currency by its name
	public static readonly Dictionary<string, string> Signs = new() { ["USD"] = "$", ["EUR"] = "€" };
	public static readonly Dictionary<string, string> CreditCards = new() { ["1"] = "Visa", ["2"] = "MasterCard", ["3"] = "American Express" };
	public static readonly string[] Languages = { "en", "es" };
}

public class Content
{
	readonly World w;
	static JsonNode sCountries, sRegulation, sFaq, sAssetIndex;
	static readonly Dictionary<string, JsonObject> sTerms = new();

	public Content(World world)
	{
		w = world;
		JsonNode Load(string f) => JsonNode.Parse(File.ReadAllText(Path.Combine(w.DataDir, f)));
		sCountries = Load("countries.json"); sRegulation = Load("regulation.json"); sFaq = Load("faq.json"); sAssetIndex = Load("assetindex.json");
		foreach (var l in Settings.Languages) sTerms[l] = Load($"terms.{l}.json").AsObject();
	}

	static string Lang(string l) => Settings.Languages.Contains(l) ? l : "en";
	public static string Term(string lang, string key) => (string)sTerms[Lang(lang)][key] ?? (string)sTerms["en"][key] ?? key;

	// A country by id or ISO code, in the language given.
	public static JsonNode Country(World w, string idOrIso, string lang = "en") =>
		sCountries["countries"].AsArray().FirstOrDefault(c => (string)c["id"] == idOrIso || ((string)c["iso"]).Equals(idOrIso, StringComparison.OrdinalIgnoreCase)) is JsonNode c
			? J.O("id", c["id"], "iso", c["iso"], "iso3", c["iso3"], "numcode", c["numcode"], "name", c["name"][Lang(lang)], "prefix", c["prefix"],
				"allowRegistration", c["allowRegistration"], "block", c["block"], "isRegulated", c["isRegulated"], "defaultLang", c["defaultLang"], "nationality", c["nationality"][Lang(lang)])
			: null;

	public static string[] RequiredSurvey(World w) => sRegulation["en"]["phase2Survey"].AsObject()
		.Where(q => (string)q.Value["required"] == "1" && (string)q.Value["inputType"] != "title").Select(q => (string)q.Value["inputName"]).ToArray();

	public void Map(WebApplication app)
	{
		string[] gp = { "GET", "POST" };
		const string F = "/PlatformAjax/getJsonFile/";
		app.MapMethods(F + "PlatformSettings/{lang}/PlatformSettings.json", gp, (string lang) => J.Json(SettingsDoc(Lang(lang))));
		app.MapMethods(F + "TimeData.json", gp, () => J.Json(J.O("data", J.O("geo", J.O("country", "US", "ip", "127.0.0.1", "phonePrefix", "1"),
			"time", J.O("serverTime", World.Now, "timeZone", "GMT", "timeZoneOffset", "0")))));
		app.MapMethods(F + "TermsData/{lang}/TermsData.json", gp, (string lang) => J.Json(J.O("platform", sTerms[Lang(lang)], "mobileApps", J.O(), "downloadApp", J.O())));
		app.MapMethods(F + "CountryData/{lang}/CountryData.json", gp, (string lang) => J.Json(J.O("data", J.O(
			"countries", sCountries["countries"].AsArray().Select(c => Country(w, (string)c["id"], lang)),
			"states", sCountries["states"].AsObject().Select(p => J.O("countryId", p.Key, "states", p.Value))))));
		app.MapMethods(F + "RegulationData/{lang}/RegulationData.json", gp, (string lang) => J.Json(J.O("data", J.O("regulations", J.O("cysec_GLB", sRegulation[Lang(lang)])))));
		app.MapMethods(F + "PlatformData.json", gp, () => Locked(PlatformData));
		app.MapMethods(F + "CustomerData/{sid}/CustomerData.json", gp, (HttpContext ctx, string sid) => Locked(() => CustomerData(Api.Sess(w, ctx, sid))));
		app.MapMethods(F + "GraphData/{game}/{minutes:int}/{optionId:long}/GraphData.json", gp, (int minutes, long optionId) => Locked(() =>
		{
			var a = w.Asset(w.Option(optionId)?.AssetId ?? (w.Positions.GetValueOrDefault(optionId)?.AssetId ?? 0));
			return Series(a == null ? new List<object>() : Line(a, World.Now - minutes * 60L, World.Now));
		}));
		app.MapMethods(F + "CandleData/{minutes:int}/{size}/{assetId:int}/CandleData.json", gp, (int minutes, string size, int assetId) => Locked(() => Candles(assetId, minutes, size)));
		app.MapMethods(F + "ExpiredGraphData/{game}/{id:long}/GraphData.json", gp, (long id) => Locked(() =>
		{
			var o = w.Option(id); var p = w.Positions.GetValueOrDefault(id);
			var a = w.Asset(o?.AssetId ?? p?.AssetId ?? 0);
			if (a == null) return Series(new List<object>());
			long from = o?.Start ?? p.Time, to = Math.Min(World.Now, o?.End ?? p.End);
			return Series(Line(a, Math.Max(from, to - 86400), to));
		}));
		app.MapMethods(F + "ExpiredPositions/{game}/{from:int}/{limit:int}/{date}/{asset}/ExpiredPositions.json", gp,
			(HttpContext ctx, string game, int from, int limit, string date, string asset) => Locked(() => ExpiredPositions(Api.Sess(w, ctx), game, from, limit, date, asset)));
		app.MapMethods(F + "ExpiredRates/{from:int}/{limit:int}/{page:int}/{asset:int}/{date}/ExpiredRates.json", gp,
			(int from, int limit, int asset, string date) => Locked(() => ExpiredRates(from, limit, asset, date)));
		app.MapMethods(F + "PositionStatus/{game}/{id}/PositionStatus.json", gp, (string id) => Locked(() =>
		{
			string status = J.Long(id) is long n && w.Positions.TryGetValue(n, out var p) ? p.Status : w.Fx.FirstOrDefault(x => x.Id == id)?.Status;
			return status == null ? J.Fail("errorPositionNotFound") : J.Ok("result", status);
		}));
		app.MapMethods(F + "TradingStrategyData/movingAverage/{assetId:int}/{frames:int}/{endTs:long}", gp, (int assetId, int frames, long endTs) => Locked(() =>
		{
			var a = w.Asset(assetId);
			if (a == null || frames < 1) return J.Json(J.O("isValid", "false", "data", "errorNoData"));
			long now = World.Now, step = Math.Clamp((endTs - now) / frames, 1, 3600);
			frames = Math.Min(frames, 500);
			return J.Json(J.O("isValid", "true", "data", J.O("rates", Enumerable.Range(0, frames).Reverse()
				.Select(i => J.O("rate", J.Rate(w.RateAt(a, now - i * step), a.Tail), "timestamp", now - i * step)))));
		}));
		app.MapGet("/PlatformAjax/captcha/{sid}/{file}", (HttpContext ctx, string sid) => Locked(() =>
		{
			var s = Api.Sess(w, ctx, sid);
			if (!w.Sessions.ContainsKey(sid) && sid.Length >= 8 && sid.All(char.IsLetterOrDigit)) { w.Sessions.Remove(s.Id); s.Id = sid; w.Sessions[sid] = s; }
			s.Captcha = w.Rnd.Next(10000, 100000).ToString();
			var png = new Png(150, 50, (240, 240, 230));
			for (int i = 0; i < 12; i++) png.Fill(w.Rnd.Next(150), w.Rnd.Next(50), w.Rnd.Next(20, 60), 1, (150, 150, 170));
			png.Text(s.Captcha, 12, 12, 4, (30, 40, 90), w.Rnd);
			ctx.Response.Headers["X-Captcha-Code"] = s.Captcha;
			Console.WriteLine($"captcha {s.Captcha} for session {s.Id}"); // a person trying the host can't see the picture
			ctx.Response.Headers.CacheControl = "no-store";
			return Results.Bytes(png.Encode(), "image/png");
		}));
		app.MapGet("/sysProxy/platform.v2/assetsLogos/iphone/retina/{file}", (string file) => Locked(() =>
		{
			var a = w.Asset(int.TryParse(Path.GetFileNameWithoutExtension(file), out var id) ? id : 0);
			if (a == null) return Results.NotFound();
			var png = new Png(64, 64, a.Type switch { "currencies" => (40, 90, 160), "commodities" => (170, 120, 30), "indices" => (60, 130, 70), _ => (110, 60, 140) });
			png.Text(new string(a.Symbol.Where(char.IsLetterOrDigit).Take(3).ToArray()), 6, 25, 3, (255, 255, 255));
			return Results.Bytes(png.Encode(), "image/png");
		}));
		app.MapGet("/desktop_app/skins/Default/language_flags/{file}", (string file) =>
		{
			string l = Path.GetFileNameWithoutExtension(file);
			if (!Settings.Languages.Contains(l)) return Results.NotFound();
			var png = new Png(48, 32, (255, 255, 255));
			if (l == "es") { png.Fill(0, 0, 48, 8, (170, 21, 27)); png.Fill(0, 8, 48, 16, (241, 191, 0)); png.Fill(0, 24, 48, 8, (170, 21, 27)); }
			else { for (int i = 0; i < 32; i += 8) png.Fill(0, i, 48, 4, (178, 34, 52)); png.Fill(0, 0, 20, 16, (60, 59, 110)); }
			png.Text(l, 26, 18, 1, (0, 0, 0));
			return Results.Bytes(png.Encode(), "image/png");
		});
		app.MapGet("/content/asset-index.json", (string lang) => Locked(() => AssetIndex(Lang(lang))));
		app.MapGet("/content/faq.json", (string lang) => J.Json(sFaq[Lang(lang)]));
		app.MapGet("/content/terms.html", (string lang) => Html(Term(lang, "termsOfUse"), $"<p>{WebUtility.HtmlEncode(Term(lang, "termsOfUseText"))}</p>"));
		app.MapGet("/rss.xml", (string lang, string feed) => Locked(() => Rss(Lang(lang), feed == "expiries")));
		app.MapGet("/reset", (string token) => Html("Reset password", $"<form method=\"post\" action=\"/reset\"><input type=\"hidden\" name=\"token\" value=\"{WebUtility.HtmlEncode(token)}\"><input type=\"password\" name=\"password\"><button>OK</button></form>"));
		app.MapPost("/reset", Api.H(async ctx =>
		{
			var f = await Form.Read(ctx);
			lock (w)
			{
				if (!w.ResetTokens.Remove(f.S("token"), out var id) || f.S("password").Length < 6) return Html("Reset password", "<p>errorOperationFailed</p>");
				w.Customers[id].Password = f["password"];
				return Html("Reset password", "<p>successfulOperation</p>");
			}
		}));
		app.MapGet("/autoLogin", (string key) => Locked(() =>
		{
			var hit = w.AuthKeys.FirstOrDefault(p => p.Key.EndsWith(":" + key));
			if (hit.Key == null) return Html("autoLogin", "<p>errorLoginFailed</p>");
			w.AuthKeys.Remove(hit.Key);
			return Html("autoLogin", $"<p>{hit.Key.Split(':')[0]}: {WebUtility.HtmlEncode(w.Customers[hit.Value].Email)}</p>");
		}));
	}

	IResult Locked(Func<IResult> f) { lock (w) return f(); }
	static IResult Html(string title, string body) => Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head><body><h1>{WebUtility.HtmlEncode(title)}</h1>{body}</body></html>", "text/html; charset=utf-8");

	// ---- settings ----

	JsonObject SettingsDoc(string lang)
	{
		string api = "{0}/PlatformAjax", http = $"http://127.0.0.1:{w.HttpPort}";
		var actions = new JsonObject();
		foreach (var a in new[] { "BinaryTakePosition", "BinaryDoubleUp", "BinaryRequestBmo", "BinarySell", "BinaryRollover", "AddNewCreditCard", "DeleteCreditCard",
			"TransactionHistory", "TransactionRecipt", "ValidateCaptcha", "ForexTakePosition", "ForexSell", "ForexUpdateLimit", "SixtySecondsTakePosition" })
			actions[a] = $"{api}/action/{a}";
		foreach (var a in new[] { "DepositeCreditCard", "WithdrawlAction", "ChangePassword", "UpdatePersonalDetails", "CreateAccount", "ForgotPassword" })
			actions[a] = $"{api}/action/{a}?lang={{1}}";
		actions["ExpiredPositions"] = api + "/getJsonFile/ExpiredPositions/{6}/{1}/{2}/{3}/{4}/ExpiredPositions.json?sid={5}";
		actions["ExpiredRates"] = api + "/getJsonFile/ExpiredRates/{1}/{2}/{3}/{4}/{5}/ExpiredRates.json";
		var platform = J.O(
			"Settings", api + "/getJsonFile/PlatformSettings/{1}/PlatformSettings.json", "Time", api + "/getJsonFile/TimeData.json",
			"Terms", api + "/getJsonFile/TermsData/{1}/TermsData.json", "Countries", api + "/getJsonFile/CountryData/{1}/CountryData.json",
			"PlatformData", api + "/getJsonFile/PlatformData.json", "CustomerData", api + "/getJsonFile/CustomerData/{1}/CustomerData.json",
			"MyAccountData", api + "/getJsonFile/RegulationData/{1}/RegulationData.json", "Login", api + "/login", "Logout", api + "/logout",
			"KeepAlive", api + "/keepAlive", "GraphData", api + "/getJsonFile/GraphData/{1}/{2}/{3}/GraphData.json",
			"CandleDataURL", api + "/getJsonFile/CandleData/{1}/{2}/{3}/CandleData.json", "ExpiryGraphData", api + "/getJsonFile/ExpiredGraphData/{1}/{2}/GraphData.json",
			"Captcha", api + "/captcha/{1}/{2}.png", "SendClick", api + "/preClick", "CancelPosition", api + "/action/CancelPosition",
			"PositionStatus", api + "/getJsonFile/PositionStatus/{1}/{2}/PositionStatus.json", "AuthKey", api + "/getAuthKey/{1}",
			"StrategyAdvisor", api + "/getJsonFile/TradingStrategyData/movingAverage/{1}/{2}/{3}",
			"RegulationPhase", api + "/getJsonFile/RunJsonMethod/OpenAccount/regulationCysecPhase{1}?lang={2}", "RegulationUpload", api + "/putUploadFile/regulation",
			"Logger", "{0}/logger", "AssetLogo", "{0}/sysProxy/platform.v2/assetsLogos/iphone/retina/{1}.png", "LanguageFlag", "{0}/desktop_app/skins/Default/language_flags/{1}.png");
		JsonObject PerLang(string url) => J.O("def", url, "en", url + "?lang=en", "es", url + "?lang=es");
		var download = J.O(
			"ActionUrls", actions, "PlatformUrls", platform,
			"Syndications", J.O("def", J.A(new[] { J.O("caption", Term("en", "rssTitle"), "url", http + "/rss.xml?lang=en"),
					J.O("caption", Term("en", "rssExpiriesTitle"), "url", http + "/rss.xml?lang=en&feed=expiries") }),
				"es", J.A(new[] { J.O("caption", Term("es", "rssTitle"), "url", http + "/rss.xml?lang=es"),
					J.O("caption", Term("es", "rssExpiriesTitle"), "url", http + "/rss.xml?lang=es&feed=expiries") })),
			"AssetIndexUrl", PerLang(http + "/content/asset-index.json"), "FaqUrl", PerLang(http + "/content/faq.json"),
			"TermsUrl", PerLang(http + "/content/terms.html"), "PasswordAuthUrl", PerLang(http + "/reset"),
			"HasAssetIndex", true, "HasFaq", true, "MinVersion", "0.0.0", "DialogVersion", "0.0.0", "DefaultLanguage", "en",
			"OverrideSupportedLanguages", string.Join(",", Settings.Languages), "StreamerUrl", http, "SkipSSLCheck", true,
			"SellReloadtime", 3000, "PositionCancelTime", w.Opt.CancelWindow * 1000, "DefaultCurrencyTailDigits", 2, "WithdrawlPaymentMethod", "creditCard",
			"ShowCandle", true, "ShowNewAccountBirthday", true, "ShowNewAccountGender", false, "ShowNewAccountPersonalId", false, "ShowAcceptTerms", true,
			"DisableTakePositionCancel", false);
		var mobile = J.O(
			"forcedStartScreen", false,
			"tradeSettings", J.O("disabledProducts", "", "disableCancelInProducts", "", "disableCancelForRequestsLongerThan", 2000,
				"openPositionConfirmationScreenCountDown", 3, "preconfirmationPopUp", "1"),
			"funds", J.O("depositTypes", "creditCard", "bankingHistoryEnabled", true),
			"localization", J.O("allowLocalization", true, "allowLanguageByIP", false, "languages", J.O("en", "English", "es", "Español"), "languagesRTL", J.O("en", "0", "es", "0")),
			"account", J.O("personalDetailsEditableFields", "phone,country,email", "tokenMaxExpirationInterval", 3600),
			"newAccount", J.O("campaign", 1, "subCampaign", 0, "defaultCurrency", "USD", "forcedBirthdayFormat", "threefields", "hasRegulationLogin", true),
			"streamer", J.O("mainPort", w.HttpPort, "alternativePorts", "", "alternativeStreamerUrl", ""),
			"site", J.O("protocol", "https", "host", $"127.0.0.1:{w.HttpsPort}", "platformAjax", "/PlatformAjax", "timeZone", 0));
		foreach (var (k, v) in w.Opt.DownloadSettings) SetPath(download, k, v);
		foreach (var (k, v) in w.Opt.MobileSettings) SetPath(mobile, k, v);
		var ccy = Settings.Currencies.Keys;
		JsonObject PerCcy(object v) => new(ccy.Select(c => KeyValuePair.Create(c, J.N(v))));
		return J.O(
			"rolloverPercentage", Settings.RolloverPercentage, "siteName", "PrivoTia", "timezone", 0, "timezoneoffset", 0, "MTPlatform", false,
			"currencies", Settings.Currencies, "currencySigns", Settings.Signs, "languages", J.O("Set", Settings.Languages, "Current", lang, "Default", "en"),
			"lastDayOptionRollover", true, "numberOfRolloversAllowed", 1, "creditCards", Settings.CreditCards,
			"regularPositionMin", PerCcy(25), "regularPositionMax", PerCcy(1000), "minPositionVip", PerCcy(100), "maxPositionVip", PerCcy(5000),
			"sixtyDisabled", false, "sixtySecondsExpiryTime", w.Opt.SixtyExpiries, "sixtySecondCurrencyMultipliers", PerCcy(1),
			"sixtySecondsProfitMultipliers", new JsonObject(w.Opt.SixtyExpiries.Select(e => KeyValuePair.Create(e.ToString(), J.N(1)))),
			"sixtySecondsLossMultipliers", new JsonObject(w.Opt.SixtyExpiries.Select(e => KeyValuePair.Create(e.ToString(), J.N(1)))),
			"StreamerUrl", http, "spotstreamer", J.O("url", http), "longTermOptionMinLength", 1440, "forexExitRatesStepPercantage", 10,
			"forexMultipliers", PerCcy(1), "forexBuyMeOutEnabled", true, "platfromDefaultCurrency", "USD",
			"mobileSettings", mobile, "downloadSettings", download);
	}

	static void SetPath(JsonObject o, string path, string value)
	{
		var parts = path.Split('.');
		for (int i = 0; i < parts.Length - 1; i++) o = (o[parts[i]] as JsonObject) ?? (JsonObject)(o[parts[i]] = new JsonObject());
		o[parts[^1]] = value;
	}

	// ---- platform and customer data ----

	JsonObject AssetJson(Asset a)
	{
		var hourAgo = w.RateAt(a, World.Now - 3600);
		var open = w.Positions.Values.Where(p => p.AssetId == a.Id && p.Status == "open").ToList();
		int calls = open.Count(p => p.Dir == "call");
		return J.O("id", a.Id, "name", a.Name, "symbol", a.Symbol, "type", a.Type, "tailDigits", a.Tail, "pipTailDigits", a.Tail - 1,
			"rate", J.Rate(a.Rate, a.Tail), "isTradeable", true, "isLive", true, "bmoEnabled", true, "regularSuspended", false, "builderSuspended", false,
			"sixtySuspended", false, "forexSuspended", false, "dotSuspended", false, "ldoSuspended", false, "showInHome", true, "weekendTradingEnable", true,
			"minSixtySecondsExpiry", w.Opt.SixtyExpiries.Min(), "pairsCall", a.PairCall, "pairsPut", a.PairPut, "lastUpdated", J.Dt(a.Updated),
			"trend", a.Rate >= hourAgo ? "up" : "down", "trendType", "hour", "tradePrice", J.Rate(a.Rate, a.Tail), "feedSystem", "local",
			"tradersChoice", open.Count == 0 ? 50 : 100 * calls / open.Count);
	}

	JsonObject OptionJson(Option o)
	{
		var open = w.Positions.Values.Where(p => p.OptionId == o.Id && p.Status == "open").ToList();
		return J.O("id", o.Id, "assetId", o.AssetId, "optionType", o.Type, "startDate", J.Dt(o.Start), "startDateTimestamp", o.Start,
			"endDate", J.Dt(o.End), "endDateTimestamp", o.End, "optionLength", o.Type == 4 ? w.Opt.SixtyExpiries.Min() : o.End - o.Start,
			"noPositionTime", o.NoPos, "noRolloverTime", o.NoRoll, "maxBuyOutTime", o.MaxBuyOut, "lastPositionTime", o.LastPos,
			"profit", (int)o.Profit, "loss", (int)o.Loss, "wo", false, "status", "open", "suspended", false, "bmoSuspended", false, "VIPGroup", "Regular",
			"callPositionsNum", open.Count(p => p.Dir == "call"), "putPositionsNum", open.Count(p => p.Dir == "put"),
			"callPositionsAmount", (int)open.Where(p => p.Dir == "call").Sum(p => p.Amount), "putPositionsAmount", (int)open.Where(p => p.Dir == "put").Sum(p => p.Amount),
			"ruleId", o.RuleId, "sixtySeconds", o.Type == 4 ? "true" : null);
	}

	IResult PlatformData()
	{
		long now = World.Now;
		long ttl = Math.Clamp(w.Options.Where(o => o.Type != 4).SelectMany(o => new[] { o.End - World.Lead + 1, o.End + 1 }).Where(t => t > now)
			.DefaultIfEmpty(now + 60).Min(), now + 2, now + 60);
		var fx = w.FxRules.Where(f => f.End > now).Select(f => J.O("id", f.Id, "assetId", f.AssetId, "startTime", J.Dt(f.Start), "endTime", J.Dt(f.End),
			"startTimeTimestamp", f.Start, "endTimeTimestamp", f.End, "weekDay", (int)World.FromUnix(f.Start).DayOfWeek + 1,
			"availableNumContracts", "1,2,5,10", "availableLeverages", "10,50,100,200", "stopLossRange", "10,20,50,100", "spread", f.Spread,
			"noPositionTime", 5, "lastPositionTime", 5, "noBuyMeOutTime", 1, "minStopLoss", 10, "maxStopLoss", 1000, "minTakeProfit", 10,
			"maxTakeProfit", 5000, "forexCoefficient", f.Coef, "tailDigits", f.Tail));
		var rules = w.Rules.Select(r => J.O("id", r.Id, "assetId", r.AssetId, "amountRange", r.Range, "baseProfit", r.Profit, "baseLoss", r.Loss,
			"profit", r.Profit, "loss", r.Loss, "startTime", J.Dt(r.Start), "startTimeTimestamp", r.Start, "endTime", J.Dt(r.End), "endTimeTimestamp", r.End,
			"weekDays", "1,2,3,4,5,6,7", "VIPGroup", "Regular"));
		return J.Json(J.O("isValid", true, "attributes", J.O("ttl", ttl, "lookahead", ttl + 60), "data", J.O(
			"assets", w.Assets.Select(AssetJson),
			"assetsTradingTimes", w.Assets.SelectMany(a => Enumerable.Range(1, 7).Select(d => J.O("assetId", a.Id, "day", d, "fromTime", "000000", "toTime", "235959", "wo", false, "vbl", true))),
			"binaryOptions", w.Options.Where(o => o.Type != 4).OrderBy(o => o.End).Select(OptionJson),
			"forexRules", fx, "rulesSixtySeconds", rules,
			"sixtySecondsOptions", w.Options.Where(o => o.Type == 4).Select(OptionJson),
			"oneTouchOptions", new JsonArray(), "ldoVirtualOptions", new JsonArray())));
	}

	JsonObject AssetRef(int id) { var a = w.Asset(id); return J.O("data", J.O("id", a.Id, "name", a.Name, "tailDigits", a.Tail)); }

	JsonObject FxJson(FxPosition p, bool expired)
	{
		var a = w.Asset(p.AssetId); var rule = w.FxRules.FirstOrDefault(f => f.Id == p.RuleId);
		decimal coef = rule?.Coef ?? 10000, dir = p.Dir == "call" ? 1 : -1, rate = p.EndRate ?? a.Rate;
		long end = expired ? p.CloseTime : rule?.End ?? World.Now;
		return J.O("id", p.Id, "assetId", expired ? AssetRef(a.Id) : a.Id, "ruleId", p.RuleId, "direction", p.Dir, "rate", J.Rate(p.StartRate, a.Tail),
			"originalRate", J.Rate(p.StartRate, a.Tail), "investment", J.Money(p.Investment), "investmentUSD", J.Money(p.Investment), "contract", p.Contract,
			"payout", J.Money(expired ? p.Payout : w.FxValue(p, a.Rate)), "takeProfit", J.Money(p.TakeProfit),
			"takeProfitRate", J.Rate(p.StartRate + dir * p.TakeProfit / (p.Contract * coef), a.Tail), "stopLossRate", J.Rate(p.StartRate - dir * p.Investment / (p.Contract * coef), a.Tail),
			"startDate", J.Dt(p.Time), "startDateTimestamp", p.Time, "endDate", J.Dt(end), "endDateTimestamp", end, "endRate", J.Rate(rate, a.Tail),
			"entryTime", J.Dt(p.Time), "entryTimeTimestamp", p.Time, "exitTime", expired ? J.Dt(p.CloseTime) : null, "exitTimeTimestamp", expired ? p.CloseTime : null,
			"currency", p.Currency, "customerId", p.CustomerId, "status", p.Status, "sourcePlatform", "regular", "rateUSD", "1",
			"optionId", expired ? J.O("endDate", J.Dt(end), "endRate", J.Rate(rate, a.Tail)) : null);
	}

	IResult CustomerData(Session s)
	{
		var c = w.SessionCustomer(s);
		if (c == null) return J.Json(J.O("isValid", false, "data", "sessionLost"));
		long now = World.Now;
		var open = w.Positions.Values.Where(p => p.CustomerId == c.Id && p.Status == "open").ToList();
		long ttl = Math.Clamp(open.Select(p => p.End + 1).DefaultIfEmpty(now + 15).Min(), now + 2, now + 15);
		var (min, max) = w.PositionLimits(c);
		var firstDeposit = c.Txns.Where(t => t.Type == "deposit").OrderBy(t => t.Time).FirstOrDefault();
		var cust = J.O("id", c.Id, "email", c.Email, "FirstName", c.First, "LastName", c.Last, "Phone", c.Phone, "Country", c.Country, "State", c.State,
			"City", c.City, "street", c.Address, "houseNumber", "", "aptNumber", "", "postCode", c.PostCode, "currency", c.Currency, "VIPGroup", c.VIP,
			"birthday", c.Birthday, "campaignId", c.Campaign, "regStatus", c.Phase < 4 ? "pending" : "approved",
			"nationality", c.Regulation.GetValueOrDefault("nationality"), "employmentStatus", c.Regulation.GetValueOrDefault("employmentStatus"),
			"firstDepositDate", firstDeposit?.Time, "firstDepositDateTimestamp", firstDeposit == null ? null : new DateTimeOffset(firstDeposit.Time).ToUnixTimeSeconds(),
			"abuseCancel", J.O("binary", c.Cancels.GetValueOrDefault("binary") >= 5, "longTerm", c.Cancels.GetValueOrDefault("longTerm") >= 5,
				"pairs", c.Cancels.GetValueOrDefault("pairs") >= 5, "sixtySeconds", c.Cancels.GetValueOrDefault("sixtySeconds") >= 5, "optionBuilder", false),
			"settings", J.O("minDepositAmount", Settings.MinDeposit, "maxDepositAmount", Settings.MaxDeposit, "minPositionAmount", min, "maxPositionAmount", max,
				"sixtySecondsRange", "25,50,100,250", "blockedProducts", "", "enableCancelWithdrawal", false),
			"regulation", J.O("isActive", c.Phase < 4, "status", c.Phase < 4 ? "pending" : "approved", "customerData", J.O("phase", c.Phase)));
		return J.Json(J.O("isValid", true, "attributes", J.O("ttl", ttl, "lookahead", ttl + 60), "data", J.O(
			"customers", new[] { cust },
			"binaryPositions", open.Where(p => p.Game != "sixtySeconds").Select(p => J.O("id", p.Id, "customerId", c.Id, "optionId", p.OptionId, "position", p.Dir,
				"amount", J.Money(p.Amount), "amountUSD", J.Money(p.Amount), "rate", J.Rate(p.Rate, w.Asset(p.AssetId).Tail), "rateUSD", "1", "dateTimestamp", p.Time,
				"currency", p.Currency, "status", p.Status, "sourcePlatform", "regular")),
			"sixtySecondsPositions", open.Where(p => p.Game == "sixtySeconds").Select(p => J.O("id", p.Id, "customerId", c.Id, "optionId", p.OptionId, "position", p.Dir,
				"rate", J.Rate(p.Rate, w.Asset(p.AssetId).Tail), "amount", J.Money(p.Amount), "status", p.Status, "dateTimestamp", p.Time,
				"expiryDate", J.Dt(p.End), "expiryDateTimestamp", p.End)),
			"forexPositions", w.Fx.Where(p => p.CustomerId == c.Id && p.Status == "open").Select(p => FxJson(p, false)),
			"oneTouchPositions", new JsonArray(), "ldoPositions", new JsonArray(),
			"creditCards", c.Cards.Select(k => J.O("fundId", k.FundId, "name", k.Name)))));
	}

	// ---- graphs ----

	static IResult Series(List<object> points) => J.Json(J.O("series", new[] { J.O("data", points) }));

	List<object> Line(Asset a, long from, long to)
	{
		IEnumerable<(long T, decimal R)> pts = to - from <= 7200 && a.Secs.Count > 0 && from >= a.Secs[0].T - 60
			? a.Secs.Where(p => p.T >= from && p.T <= to)
			: a.Mins.Where(c => c.T >= from && c.T <= to).Select(c => (c.T, c.C));
		var list = pts.ToList();
		int stride = Math.Max(1, list.Count / 600);
		return list.Where((p, i) => i % stride == 0 || i == list.Count - 1)
			.Select(p => (object)new[] { (p.T * 1000).ToString(), J.Rate(p.R, a.Tail) }).ToList();
	}

	IResult Candles(int assetId, int minutes, string size)
	{
		var a = w.Asset(assetId);
		if (a == null) return Series(new List<object>());
		long bucket = size == "d" ? 86400 : size == "h" ? 3600 : 60, now = World.Now, from = (now - Math.Max(minutes, 1) * 60L) / bucket * bucket;
		var list = a.Mins.Where(c => c.T >= from).GroupBy(c => c.T / bucket * bucket).Select(g => (object)new[]
		{
			(g.Key * 1000).ToString(), J.Rate(g.First().O, a.Tail), J.Rate(g.Max(c => c.H), a.Tail), J.Rate(g.Min(c => c.L), a.Tail), J.Rate(g.Last().C, a.Tail)
		}).ToList();
		return Series(list);
	}

	// ---- expired lists ----

	IResult ExpiredPositions(Session s, string game, int from, int limit, string date, string asset)
	{
		var c = w.SessionCustomer(s);
		if (c == null) return J.Json(J.O("isValid", false, "data", "sessionLost"));
		game = char.ToUpperInvariant(game[0]) + game[1..];
		string g = char.ToLowerInvariant(game[0]) + game[1..];
		bool Day(long t) => date == "false" || World.FromUnix(t).ToString("yyyyMMdd") == date;
		bool Asset(int id) => asset == "false" || asset == id.ToString();
		var result = J.O("expiredBinary", new JsonArray(), "expiredLongTerm", new JsonArray(), "expiredPairs", new JsonArray(), "expiredSixtySeconds", new JsonArray(), "expiredForexPosition", new JsonArray());
		if (g == "forex")
		{
			result["expiredForexPosition"] = J.A(w.Fx.Where(p => p.CustomerId == c.Id && p.Status != "open" && Day(p.CloseTime) && Asset(p.AssetId))
				.OrderByDescending(p => p.CloseTime).Skip(from).Take(limit).Select(p => FxJson(p, true)));
			return J.Json(J.O("data", result));
		}
		var list = w.Positions.Values.Where(p => p.CustomerId == c.Id && p.Game == g && p.Status is not ("open" or "canceled") && Day(p.CloseTime) && Asset(p.AssetId))
			.OrderByDescending(p => p.CloseTime).ThenByDescending(p => p.Id).Skip(from).Take(limit).Select(p =>
			{
				var a = w.Asset(p.AssetId); var o = w.Option(p.OptionId);
				bool sixty = p.Game == "sixtySeconds";
				decimal endRate = (sixty ? p.CloseRate : o?.EndRate ?? p.CloseRate) ?? a.Rate;
				return J.O("id", p.Id, "amount", J.Money(p.Amount), "currency", p.Currency, "customerId", c.Id, "date", J.Dt(p.Time), "dateTimestamp", p.Time,
					"payout", J.Money(p.Payout), "position", p.Dir, "rate", J.Rate(p.Rate, a.Tail), "status", p.Status, "assetId", AssetRef(a.Id),
					"optionId", J.O("id", sixty ? p.Id : p.OptionId, "startDate", J.Dt(sixty ? p.Time : o.Start), "startDateTimestamp", sixty ? p.Time : o.Start,
						"endDate", J.Dt(p.End), "endDateTimestamp", p.End, "endRate", J.Rate(endRate, a.Tail), "profit", (int)p.Profit, "loss", (int)p.Loss, "status", "closed"));
			});
		result["expired" + game] = J.A(list);
		return J.Json(J.O("data", result));
	}

	IResult ExpiredRates(int from, int limit, int asset, string date)
	{
		var list = w.Expired.Where(o => (asset == 0 || o.AssetId == asset) && (date == "false" || World.FromUnix(o.End).ToString("yyyy-M-dd") == date))
			.OrderByDescending(o => o.End).ThenBy(o => o.AssetId).Skip(from).Take(Math.Max(limit, 0)).ToList();
		var res = new JsonObject();
		for (int i = 0; i < list.Count; i++)
		{
			var o = list[i]; var a = w.Asset(o.AssetId);
			res[i.ToString()] = J.O("id", o.Id, "assetId", a.Id, "assetName", a.Name, "tailDigits", a.Tail, "startDate", J.Dt(o.Start), "endDate", J.Dt(o.End),
				"startDateFormatted", World.FromUnix(o.Start).ToString("HH:mm"), "endDateFormatted", World.FromUnix(o.End).ToString("HH:mm"),
				"isActive", false, "hasEnded", true, "ownedBy", "0", "profit", (int)o.Profit, "loss", (int)o.Loss,
				"color", o.EndRate >= w.RateAt(a, o.Start) ? "1" : "0", "suspended", false, "lastPositionTime", o.LastPos, "noPositionTime", o.NoPos,
				"pricePer", "0", "noRolloverTime", o.NoRoll, "maxBuyOutTime", o.MaxBuyOut, "optionType", o.Type, "endRate", J.Rate(o.EndRate.Value, a.Tail));
		}
		return J.Json(res);
	}

	// ---- asset index, RSS ----

	IResult AssetIndex(string lang)
	{
		var res = new JsonObject();
		foreach (var g in w.Assets.GroupBy(a => a.Type))
			res[(string)sAssetIndex["categories"][lang][g.Key] ?? g.Key] = J.A(g.Select(a => J.O("id", a.Id, "name", a.Name, "symbol", a.Symbol,
				"description", (string)sAssetIndex["descriptions"][lang][a.Id.ToString()] ?? a.Name, "tradingHours", Term(lang, "tradingHoursAllDay"),
				"tailDigits", a.Tail)));
		return J.Json(res);
	}

	// The market news feed (each asset's last hour, then the last expiries), or only the expiries.
	IResult Rss(string lang, bool expiriesOnly)
	{
		string Esc(string x) => System.Security.SecurityElement.Escape(x);
		var sb = new StringBuilder();
		sb.Append($"<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<rss version=\"2.0\"><channel><title>{Esc(Term(lang, expiriesOnly ? "rssExpiriesTitle" : "rssTitle"))}</title>");
		sb.Append($"<link>http://127.0.0.1:{w.HttpPort}/rss.xml</link><description>{Esc(Term(lang, "rssDescription"))}</description><language>{lang}</language>");
		string pub = DateTime.UtcNow.ToString("r");
		foreach (var a in expiriesOnly ? Enumerable.Empty<Asset>() : w.Assets)
		{
			decimal before = w.RateAt(a, World.Now - 3600), change = before == 0 ? 0 : (a.Rate - before) / before * 100;
			string title = string.Format(Term(lang, change >= 0 ? "rssAssetUp" : "rssAssetDown"), a.Name, Math.Abs(change).ToString("0.00"), J.Rate(a.Rate, a.Tail));
			sb.Append($"<item><title>{Esc(title)}</title><link>http://127.0.0.1:{w.HttpPort}/content/asset-index.json?lang={lang}#{a.Id}</link>");
			sb.Append($"<description>{Esc(title)}</description><guid isPermaLink=\"false\">{a.Id}-{World.Now / 60}</guid><pubDate>{pub}</pubDate></item>");
		}
		foreach (var o in w.Expired.AsEnumerable().Reverse().Take(5))
		{
			var a = w.Asset(o.AssetId);
			string title = string.Format(Term(lang, "rssExpired"), a.Name, J.Rate(o.EndRate.Value, a.Tail), World.FromUnix(o.End).ToString("HH:mm"));
			sb.Append($"<item><title>{Esc(title)}</title><link>http://127.0.0.1:{w.HttpPort}/rss.xml#{o.Id}</link><description>{Esc(title)}</description>");
			sb.Append($"<guid isPermaLink=\"false\">option-{o.Id}</guid><pubDate>{World.FromUnix(o.End):r}</pubDate></item>");
		}
		sb.Append("</channel></rss>");
		return Results.Text(sb.ToString(), "application/rss+xml; charset=utf-8");
	}
}
