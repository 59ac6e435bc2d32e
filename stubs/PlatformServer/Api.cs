// Stands in for the trading platform's server (which can't be had here): the session and the POST actions
// (log in/out, trading, account and money, regulation phases, uploads, the logger).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace PlatformServer;

public class Api
{
	readonly World w;
	public Api(World world) { w = world; }

	// The session named in the path, as `sid`, or by the PHPSESSID cookie; a new one otherwise. `active` counts as use.
	public static Session Sess(World w, HttpContext ctx, string pathSid = null, bool active = false)
	{
		Session s = null;
		foreach (var id in new[] { pathSid, (string)ctx.Request.Query["sid"], ctx.Request.Cookies["PHPSESSID"], ctx.Items["sid"] as string })
			if (!string.IsNullOrEmpty(id) && w.Sessions.TryGetValue(id, out s)) break;
		s ??= w.NewSession();
		if (ctx.Request.Cookies["PHPSESSID"] != s.Id && ctx.Items["sid"] as string != s.Id && !ctx.Response.HasStarted)
			ctx.Response.Cookies.Append("PHPSESSID", s.Id, new CookieOptions { Path = "/", HttpOnly = true });
		if (!ctx.Response.HasStarted) ctx.Response.Headers["X-Session-Id"] = s.Id;
		ctx.Items["sid"] = s.Id;
		if (active) s.Active = DateTime.UtcNow;
		return s;
	}

	public void Map(WebApplication app)
	{
		app.MapPost("/PlatformAjax/login", H(ctx => Run(ctx, null, Login)));
		app.MapPost("/PlatformAjax/logout", H(ctx => Run(ctx, null, (s, f) => { s.CustomerId = null; return J.Ok("result", "loggedOut"); })));
		app.MapMethods("/PlatformAjax/keepAlive", new[] { "GET", "POST" }, H(ctx => Run(ctx, null, (s, f) => w.SessionCustomer(s) == null ? J.Fail("sessionLost") : J.Ok())));
		app.MapPost("/PlatformAjax/preClick", H(ctx => Run(ctx, null, (s, f) =>
		{
			w.Clicks.Add($"{World.Now} {s.CustomerId} {f.S("productName")} {f.S("direction")} asset={f.S("assetId")} option={f.S("optionId")}");
			return J.Ok();
		})));
		app.MapPost("/PlatformAjax/action/{name}", (HttpContext ctx, string name) => Run(ctx, name, (s, f) => Action(name, s, f)));
		app.MapPost("/PlatformAjax/getJsonFile/RunJsonMethod/OpenAccount/regulationCysecPhase{n:int}", (HttpContext ctx, int n) => Run(ctx, "", (s, f) => Regulation(n, s, f)));
		app.MapMethods("/PlatformAjax/getAuthKey/{kind}", new[] { "GET", "POST" }, (HttpContext ctx, string kind) => Run(ctx, "", (s, f) =>
		{
			string key = Guid.NewGuid().ToString("N");
			w.AuthKeys[kind + ":" + key] = s.CustomerId.Value;
			return J.Ok("result", key);
		}));
		app.MapPost("/PlatformAjax/putUploadFile/regulation", H(Upload));
		app.MapPost("/logger", H(async ctx =>
		{
			var f = await Form.Read(ctx);
			string line = string.Join(" | ", f.All.Select(p => p.Key + "=" + p.Value));
			lock (w) w.Logs.Add(line);
			Console.WriteLine("logger: " + line);
			return Results.Text("ok");
		}));
	}

	// A handler taking only the context (typed so that its result is written, not taken for a RequestDelegate).
	public static Delegate H(Func<HttpContext, Task<IResult>> f) => f;

	// Reads the form, then runs `act` under the world's lock. `needs` is the action's name when it needs a logged-in customer.
	async Task<IResult> Run(HttpContext ctx, string needs, Func<Session, Form, IResult> act)
	{
		var f = await Form.Read(ctx);
		lock (w)
		{
			var s = Sess(w, ctx, null, true);
			bool open = needs == null || needs is "CreateAccount" or "ForgotPassword" or "ValidateCaptcha";
			if (!open && w.SessionCustomer(s) == null) return J.Fail("sessionLost");
			return act(s, f);
		}
	}

	IResult Login(Session s, Form f)
	{
		string email = f.S("email"), pw = f["password"] ?? "";
		long? id = f.Long("customerId") ?? f.Long("accountNumber") ?? f.Long("email"); // the login dialog posts an account number as its email
		var c = w.Customers.Values.FirstOrDefault(x => (x.Email.Equals(email, StringComparison.OrdinalIgnoreCase) || x.Id == id) && x.Password == pw);
		if (c == null) return J.Fail("errorLoginFailed");
		s.CustomerId = c.Id;
		return J.Ok("result", "loggedIn", "customerId", c.Id, "sessionId", s.Id);
	}

	IResult Action(string name, Session s, Form f)
	{
		var c = w.SessionCustomer(s);
		switch (name)
		{
			case "BinaryTakePosition": case "BinaryDoubleUp": return TakeBinary(c, f);
			case "BinaryRequestBmo": return RequestBmo(c, f);
			case "BinarySell": return Sell(c, f);
			case "BinaryRollover": return Rollover(c, f);
			case "CancelPosition": return Cancel(c, f);
			case "SixtySecondsTakePosition": return TakeSixty(c, f);
			case "ForexTakePosition": return TakeForex(c, f);
			case "ForexSell": return SellForex(c, f);
			case "ForexUpdateLimit": return UpdateForex(c, f);
			case "CreateAccount": return CreateAccount(s, f);
			case "ValidateCaptcha": return CaptchaOk(s, f.S("captcha")) ? J.Ok("result", "captchaValid") : J.Fail("errorCaptcha");
			case "ForgotPassword": return ForgotPassword(s, f);
			case "ChangePassword": return ChangePassword(c, f);
			case "UpdatePersonalDetails": return UpdateDetails(c, f);
			case "AddNewCreditCard": return AddCard(c, f);
			case "DeleteCreditCard": return c.Cards.RemoveAll(x => x.FundId == f.Long("fundId")) > 0 ? J.Ok("result", "cardDeleted") : J.Fail("errorOperationFailed");
			case "DepositeCreditCard": return Deposit(c, f);
			case "WithdrawlAction": return Withdraw(c, f);
			case "TransactionHistory": return History(c, f);
			case "TransactionRecipt": return Receipt(c, f);
		}
		return J.Fail("errorOperationFailed");
	}

	static int Guard(int minutes) => Math.Max(minutes * 60, 2);

	IResult CheckAmount(Customer c, decimal? amount, decimal min, decimal max)
	{
		if (amount == null || amount <= 0) return J.Fail("errorInvalidAmount");
		if (amount < min) return J.Fail("errorMinAmount");
		if (amount > max) return J.Fail("errorMaxAmount");
		if (amount > c.Balance) return J.Fail("errorNotEnoughFunds");
		return null;
	}

	// Binary, long term and pairs (one handler; the option's type tells the product). Also double up.
	IResult TakeBinary(Customer c, Form f)
	{
		long now = World.Now;
		var o = w.Options.FirstOrDefault(x => x.Id == f.Long("optionId") && x.Type != 4);
		string dir = f.S("position").ToLowerInvariant();
		if (o == null || (f.Long("assetId") ?? o.AssetId) != o.AssetId) return J.Fail("errorOptionNotAvailable");
		if (dir != "call" && dir != "put") return J.Fail("errorOperationFailed");
		if (now >= o.End - Guard(o.NoPos)) return J.Fail("errorNoPositionTime");
		var (min, max) = w.PositionLimits(c);
		decimal? amount = f.Dec("amount");
		var bad = CheckAmount(c, amount, min, max); if (bad != null) return bad;
		var a = w.Asset(o.AssetId);
		var p = new Position
		{
			Id = w.NewPositionId(), CustomerId = c.Id, OptionId = o.Id, AssetId = a.Id, Game = o.Game, Dir = dir, Amount = amount.Value,
			Rate = w.Round(a, a.Rate), Time = now, End = o.End, Profit = o.Profit, Loss = o.Loss, Currency = c.Currency
		};
		w.Positions[p.Id] = p;
		c.Balance -= p.Amount;
		return J.Ok("positionId", p.Id, "direction", dir, "positionRate", J.Rate(p.Rate, a.Tail), "positionPayout", J.Money(p.Amount),
			"potentialPayout", J.Money(p.Amount * (1 + o.Profit / 100)), "date", J.Dt(now), "dateTimestamp", now, "endDate", J.Dt(o.End),
			"positionDate", now, "assetId", a.Id, "positionType", o.Game);
	}

	Position Own(Customer c, long? id) => id is long i && w.Positions.TryGetValue(i, out var p) && p.CustomerId == c.Id && p.Status == "open" ? p : null;

	IResult RequestBmo(Customer c, Form f)
	{
		var p = Own(c, f.Long("positionIdParam"));
		if (p == null) return J.Fail("errorPositionNotFound");
		var o = w.Option(p.OptionId);
		if (o != null && o.Type != 4 && World.Now >= p.End - Guard(o.NoPos)) return J.Fail("errorNoSellTime");
		var a = w.Asset(p.AssetId);
		var q = new Quote { Id = w.NewQuoteId(), PositionId = p.Id, Payout = w.BuyOutPrice(p), Rate = w.Round(a, a.Rate), Expires = DateTime.UtcNow.AddSeconds(10) };
		w.Quotes[q.Id] = q;
		return J.Ok("payout", J.Money(q.Payout), "expiryRate", J.Rate(q.Rate, a.Tail), "payoutId", q.Id);
	}

	IResult Sell(Customer c, Form f)
	{
		var p = Own(c, f.Long("positionIdParam"));
		if (p == null) return J.Fail("errorPositionNotFound");
		if (!(f.Long("payoutIdParam") is long qid && w.Quotes.TryGetValue(qid, out var q) && q.PositionId == p.Id)) return J.Fail("errorPriceExpired");
		w.Quotes.Remove(q.Id);
		p.Status = "sold"; p.Payout = q.Payout; p.CloseRate = q.Rate; p.CloseTime = World.Now;
		c.Balance += q.Payout;
		return J.Ok("result", "positionSold");
	}

	IResult Rollover(Customer c, Form f)
	{
		var p = Own(c, f.Long("positionId"));
		var cur = p == null ? null : w.Options.FirstOrDefault(o => o.Id == p.OptionId);
		var next = w.Options.FirstOrDefault(o => o.Id == f.Long("optionId"));
		if (p == null || cur == null) return J.Fail("errorPositionNotFound");
		if (next == null || next.AssetId != cur.AssetId || next.Type != cur.Type || next.End <= cur.End) return J.Fail("errorOptionNotAvailable");
		if (World.Now >= cur.End - Guard(cur.NoRoll) || p.Rollovers >= 1) return J.Fail("errorRolloverNotAllowed");
		decimal expected = Math.Floor((p.Amount * Settings.RolloverPercentage / 100 + p.Amount) * 100) / 100;
		decimal? newAmount = f.Dec("newAmount");
		if (newAmount == null || Math.Abs(newAmount.Value - expected) > 0.01m) return J.Fail("errorInvalidAmount");
		if (newAmount - p.Amount > c.Balance) return J.Fail("errorNotEnoughFunds");
		c.Balance -= newAmount.Value - p.Amount;
		p.Amount = newAmount.Value; p.OptionId = next.Id; p.End = next.End; p.Profit = next.Profit; p.Loss = next.Loss; p.Rollovers++;
		return J.Ok("endDate", J.Dt(next.End), "date", J.Dt(p.Time), "dateTimestamp", p.Time, "positionDate", p.Time);
	}

	IResult Cancel(Customer c, Form f)
	{
		var p = Own(c, f.Long("positionId"));
		if (p == null) return J.Fail("errorPositionNotFound");
		if (World.Now - p.Time > w.Opt.CancelWindow) return J.Fail("errorCancelTimeExpired");
		p.Status = "canceled"; p.Payout = p.Amount; p.CloseTime = World.Now;
		c.Balance += p.Amount;
		c.Cancels[p.Game] = c.Cancels.GetValueOrDefault(p.Game) + 1;
		return J.Ok("result", "positionCanceled");
	}

	IResult TakeSixty(Customer c, Form f)
	{
		long now = World.Now;
		var rule = w.Rules.FirstOrDefault(r => r.Id == f.Long("ruleId"));
		var o = rule == null ? null : w.Options.FirstOrDefault(x => x.Type == 4 && x.RuleId == rule.Id && x.End > now);
		if (o == null || (f.Long("assetId") ?? rule.AssetId) != rule.AssetId) return J.Fail("errorOptionNotAvailable");
		string dir = f.S("position").ToLowerInvariant();
		if (dir != "call" && dir != "put") return J.Fail("errorOperationFailed");
		long asked = f.Long("expiryTime") ?? 0, length = asked > 1_000_000_000 ? asked - now : asked;
		int len = w.Opt.SixtyExpiries.FirstOrDefault(x => Math.Abs(x - length) <= 3);
		if (len == 0) return J.Fail("errorInvalidExpiry");
		var range = rule.Range.Split(',').Select(decimal.Parse).ToArray();
		decimal? amount = f.Dec("amount");
		var bad = CheckAmount(c, amount, range.Min(), range.Max()); if (bad != null) return bad;
		var a = w.Asset(rule.AssetId);
		var p = new Position
		{
			Id = w.NewPositionId(), CustomerId = c.Id, OptionId = o.Id, AssetId = a.Id, Game = "sixtySeconds", Dir = dir, Amount = amount.Value,
			Rate = w.Round(a, a.Rate), Time = now, End = now + len, Profit = rule.Profit, Loss = rule.Loss, Currency = c.Currency
		};
		w.Positions[p.Id] = p;
		c.Balance -= p.Amount;
		string rate = J.Rate(p.Rate, a.Tail), win = J.Money(p.Amount * (1 + p.Profit / 100));
		return J.Ok("positionId", p.Id, "direction", dir, "position", dir, "positionRate", rate, "rate", rate, "currentRate", rate,
			"positionPayout", J.Money(p.Amount), "amount", J.Money(p.Amount), "potentialPayout", win, "payout", win, "profit", rule.Profit, "loss", rule.Loss,
			"date", J.Dt(now), "dateTimestamp", now, "startDate", J.Dt(now), "startDateTimestamp", now, "startDateUnix", now,
			"endDate", J.Dt(p.End), "endDateTimestamp", p.End, "endDateUnix", p.End, "expiryDate", J.Dt(p.End), "expiryDateTimestamp", p.End,
			"optionId", o.Id, "ruleId", rule.Id, "assetId", a.Id, "optionLength", len);
	}

	IResult TakeForex(Customer c, Form f)
	{
		long now = World.Now;
		var rule = w.FxRules.FirstOrDefault(r => r.Id == f.S("ruleId") && now < r.End - 300);
		if (rule == null || (f.Long("assetId") ?? rule.AssetId) != rule.AssetId) return J.Fail("errorOptionNotAvailable");
		string dir = f.S("direction").ToLowerInvariant();
		int contract = (int)(f.Long("contract") ?? 0);
		// the client's form names "rate" twice and joins a repeated field's values with a comma ("r,r"): one of them counts
		string r = f.S("rate"), half = r.Length % 2 == 1 ? r[..(r.Length / 2)] : null;
		decimal? inv = f.Dec("investment"), tp = f.Dec("takeProfit"), clientRate = J.Dec(half != null && r == half + "," + half ? half : r);
		var a = w.Asset(rule.AssetId);
		if ((dir != "call" && dir != "put") || contract < 1 || tp == null || tp < 10 || tp > 5000) return J.Fail("errorOperationFailed");
		var bad = CheckAmount(c, inv, 10, 1000); if (bad != null) return bad;
		if (clientRate == null || Math.Abs(clientRate.Value - a.Rate) > a.Rate * 0.005m) return J.Fail("errorRateChanged");
		var p = new FxPosition
		{
			Id = w.NewFxId(), CustomerId = c.Id, RuleId = rule.Id, AssetId = a.Id, Dir = dir, Contract = contract, Investment = inv.Value,
			TakeProfit = tp.Value, StartRate = w.Round(a, a.Rate + (dir == "call" ? 1 : -1) * rule.Spread / 2), Time = now, Currency = c.Currency
		};
		w.Fx.Add(p);
		c.Balance -= p.Investment;
		return J.Ok("positionId", p.Id, "direction", dir, "startRate", J.Rate(p.StartRate, a.Tail), "entryTime", J.Dt(now), "entryTimeTimestamp", now, "assetId", a.Id);
	}

	FxPosition OwnFx(Customer c, string id) => w.Fx.FirstOrDefault(p => p.Id == id && p.CustomerId == c.Id && p.Status == "open");

	IResult SellForex(Customer c, Form f)
	{
		var p = OwnFx(c, f.S("positionId"));
		if (p == null) return J.Fail("errorPositionNotFound");
		decimal rate = w.Asset(p.AssetId).Rate, value = w.FxValue(p, rate);
		w.CloseFx(p, rate, value, "sold");
		return J.Ok("result", "positionSold", "bmoPayout", J.Money(value));
	}

	IResult UpdateForex(Customer c, Form f)
	{
		var p = OwnFx(c, f.S("positionId"));
		decimal? cost = f.Dec("optionAddedCost");
		if (p == null) return J.Fail("errorPositionNotFound");
		if (cost == null || cost <= 0) return J.Fail("errorInvalidAmount");
		string type = f.S("ofType").ToLowerInvariant();
		if (type.Contains("take") || type == "tp") { p.TakeProfit += cost.Value; return J.Ok("result", "successfulOperation"); }
		if (cost > c.Balance) return J.Fail("errorNotEnoughFunds");
		c.Balance -= cost.Value; p.Investment += cost.Value;
		return J.Ok("result", "successfulOperation");
	}

	// ---- account ----

	static bool CaptchaOk(Session s, string code) => s.Captcha != null && code.Equals(s.Captcha, StringComparison.OrdinalIgnoreCase);
	static bool EmailOk(string e) => Regex.IsMatch(e ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	static IResult FormErrors(JsonObject errs, string result = "errorForm") => J.Json(J.O("status", "false", "result", result, "errors", errs));

	IResult CreateAccount(Session s, Form f)
	{
		var errs = new JsonObject();
		foreach (var k in new[] { "FirstName", "LastName", "email", "password", "Country", "Phone", "currency" })
			if (f.S(k) == "") errs[k] = "errorRequired";
		if (!errs.ContainsKey("email") && !EmailOk(f.S("email"))) errs["email"] = "invalidEmail";
		else if (w.Customers.Values.Any(x => x.Email.Equals(f.S("email"), StringComparison.OrdinalIgnoreCase))) errs["email"] = "errorEmailExists";
		if (!errs.ContainsKey("password") && f.S("password").Length < 6) errs["password"] = "errorPasswordShort";
		if (f.S("password") != f.S("repeatPassword")) errs["repeatPassword"] = "errorPasswordMismatch";
		if (!errs.ContainsKey("Country") && (string)Content.Country(w, f.S("Country"))?["allowRegistration"] != "true") errs["Country"] = "errorInvalid";
		if (!errs.ContainsKey("Phone") && !Regex.IsMatch(f.S("Phone"), @"^[0-9 \-]{5,}$")) errs["Phone"] = "errorInvalid";
		if (!errs.ContainsKey("currency") && !Settings.Currencies.ContainsKey(f.S("currency"))) errs["currency"] = "errorInvalid";
		DateTime? birthday = null;
		if (DateTime.TryParse(f["birthday"] ?? $"{f["year"]}-{f["month"]}-{f["day"]}", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var b))
		{
			birthday = b;
			if (b > DateTime.UtcNow.AddYears(-18)) errs["birthday"] = "birthdayAgeLimit";
		}
		if (f.S("acceptTerms") == "0") errs["acceptTerms"] = "AcceptTermsError";
		if (!CaptchaOk(s, f.S("captcha"))) errs["captcha"] = "errorCaptcha";
		foreach (var k in errs.Select(p => p.Key).ToList()) errs[k] = J.A(new[] { (string)errs[k] }); // a field's terms come as a list, as the client reads them
		if (errs.Count > 0) return FormErrors(errs);
		var c = new Customer
		{
			Id = w.NewCustomerId(), Email = f.S("email"), Password = f["password"], First = f.S("FirstName"), Last = f.S("LastName"),
			Phone = string.Join(" ", new[] { f.S("phone_prefix"), f.S("phone_area"), f.S("Phone") }.Where(x => x != "")), Country = Content.Country(w, f.S("Country"))["id"].ToString(),
			Currency = f.S("currency"), Birthday = birthday, PersonalId = f.S("personalId"), Phase = w.Opt.RegulationPhase, Campaign = f.Long("campaignId") ?? 1
		};
		w.Customers[c.Id] = c;
		s.Captcha = null; s.CustomerId = c.Id;
		return J.Ok("result", "accountCreated", "customerId", c.Id, "regulation", J.O("isActive", c.Phase < 4));
	}

	IResult ForgotPassword(Session s, Form f)
	{
		if (!CaptchaOk(s, f.S("captcha"))) return FormErrors(J.O("captcha", "errorCaptcha"), "errorCaptcha");
		var c = w.Customers.Values.FirstOrDefault(x => x.Email.Equals(f.S("email"), StringComparison.OrdinalIgnoreCase));
		if (c == null) return FormErrors(J.O("email", "errorEmailNotFound"), "errorEmailNotFound");
		string token = Guid.NewGuid().ToString("N");
		w.ResetTokens[token] = c.Id;
		string baseUrl = f.S("passwordAuthUrl") != "" ? f.S("passwordAuthUrl") : $"http://127.0.0.1:{w.HttpPort}/reset";
		string mail = $"mail to {c.Email}: reset your password at {baseUrl}{(baseUrl.Contains('?') ? "&" : "?")}token={token}";
		w.Outbox.Add(mail); Console.WriteLine(mail);
		s.Captcha = null;
		return J.Ok("result", "passwordSent");
	}

	IResult ChangePassword(Customer c, Form f)
	{
		if (f["oldPassword"] != c.Password) return FormErrors(J.O("oldPassword", "errorWrongPassword"), "errorWrongPassword");
		if (f.S("password").Length < 6) return FormErrors(J.O("password", "errorPasswordShort"), "errorPasswordShort");
		if (f["password"] != f["repeatPassword"]) return FormErrors(J.O("repeatPassword", "errorPasswordMismatch"), "errorPasswordMismatch");
		c.Password = f["password"];
		return J.Ok("result", "successfulOperation");
	}

	IResult UpdateDetails(Customer c, Form f)
	{
		var errs = new JsonObject();
		foreach (var k in new[] { "email", "FirstName", "LastName", "Country", "Phone" }) if (f.S(k) == "") errs[k] = "errorRequired";
		if (!errs.ContainsKey("email") && !EmailOk(f.S("email"))) errs["email"] = "invalidEmail";
		else if (w.Customers.Values.Any(x => x != c && x.Email.Equals(f.S("email"), StringComparison.OrdinalIgnoreCase))) errs["email"] = "errorEmailExists";
		var ctry = errs.ContainsKey("Country") ? null : Content.Country(w, f.S("Country"));
		if (ctry == null && !errs.ContainsKey("Country")) errs["Country"] = "errorInvalid";
		if (errs.Count > 0) return FormErrors(errs, (string)errs.First().Value); // the form shows the result as its message
		c.Email = f.S("email"); c.First = f.S("FirstName"); c.Last = f.S("LastName"); c.Phone = f.S("Phone"); c.Country = ctry["id"].ToString();
		return J.Ok("result", "successfulOperation");
	}

	// ---- money ----

	static bool Luhn(string n)
	{
		if (!Regex.IsMatch(n, @"^\d{13,19}$")) return false;
		int sum = 0;
		for (int i = 0; i < n.Length; i++) { int d = n[n.Length - 1 - i] - '0'; if (i % 2 == 1) { d *= 2; if (d > 9) d -= 9; } sum += d; }
		return sum % 10 == 0;
	}
	static bool Cvv(string s) => Regex.IsMatch(s ?? "", @"^\d{3,4}$");

	IResult AddCard(Customer c, Form f)
	{
		var errs = new JsonObject();
		string num = Regex.Replace(f.S("cardNum"), @"[\s-]", "");
		if (!Settings.CreditCards.ContainsKey(f.S("cardType"))) errs["cardType"] = "errorInvalid";
		if (!Luhn(num)) errs["cardNum"] = "missingCreditCardNumber";
		if (!Cvv(f.S("CVV2/PIN"))) errs["CVV2/PIN"] = "missingCVV";
		int.TryParse(f.S("ExpYear"), out int y); int.TryParse(f.S("ExpMonth"), out int m);
		if (y < 100) y += 2000;
		if (m < 1 || m > 12 || new DateTime(Math.Clamp(y, 1, 9999), Math.Clamp(m, 1, 12), 1).AddMonths(1) <= DateTime.UtcNow) errs["ExpYear"] = "expiration";
		foreach (var k in new[] { "FirstName", "LastName", "Address", "City" }) if (f.S(k) == "") errs[k] = "errorRequired";
		if (Content.Country(w, f.S("Country")) == null) errs["Country"] = "errorInvalid";
		decimal? amount = f.Dec("amount");
		if (amount != null && (amount < Settings.MinDeposit || amount > Settings.MaxDeposit)) errs["amount"] = amount < Settings.MinDeposit ? "errorMin" : "errorMax";
		// a field's terms come as a list, as the client reads them, but for the expiry, which it reads as one term
		foreach (var k in errs.Select(p => p.Key).Where(k => !k.StartsWith("Exp")).ToList()) errs[k] = J.A(new[] { (string)errs[k] });
		if (errs.Count > 0) return FormErrors(errs, "errorCard");
		var card = new Card { FundId = w.NewFundId(), Name = "xxxx-xxxx-" + num[^4..], Number = num, Type = f.S("cardType"), ExpMonth = m.ToString(), ExpYear = y.ToString(), Holder = f.S("FirstName") + " " + f.S("LastName") };
		c.Cards.Add(card);
		if (amount != null) Credit(c, card, amount.Value);
		return J.Ok("result", amount != null ? "depositApproved" : "cardAdded", "fundId", card.FundId);
	}

	void Credit(Customer c, Card card, decimal amount)
	{
		c.Balance += amount;
		c.Txns.Add(new Txn { Id = w.NewTxnId(), Type = "deposit", Status = "approved", Method = "creditCard", Card = card.Name, Currency = c.Currency, Amount = amount, Time = DateTime.UtcNow });
	}

	IResult Deposit(Customer c, Form f)
	{
		var card = c.Cards.FirstOrDefault(x => x.FundId == f.Long("fundId"));
		decimal? amount = f.Dec("amount");
		if (card == null) return J.Fail("errorOperationFailed");
		if (!Cvv(f.S("CVV2/PIN"))) return FormErrors(J.O("CVV2/PIN", J.A(new[] { "missingCVV" })), "errorDeclined");
		if (amount == null || amount < Settings.MinDeposit) return FormErrors(J.O("amount", J.A(new[] { "errorMin" })), "errorDeclined");
		if (amount > Settings.MaxDeposit) return FormErrors(J.O("amount", J.A(new[] { "errorMax" })), "errorDeclined");
		Credit(c, card, amount.Value);
		return J.Ok("result", "depositApproved");
	}

	IResult Withdraw(Customer c, Form f)
	{
		decimal? amount = f.Dec("amount");
		if (amount == null || amount < Settings.MinWithdrawal) return FormErrors(J.O("amount", J.A(new[] { "errorMin" })), "errorAmount");
		if (amount > c.Balance) return FormErrors(J.O("amount", J.A(new[] { "errorMax" })), "errorNotEnoughFunds");
		c.Balance -= amount.Value;
		c.Txns.Add(new Txn { Id = w.NewTxnId(), Type = "withdrawal", Status = "pending", Method = f.S("paymentMethod") == "" ? "creditCard" : f.S("paymentMethod"), Card = c.Cards.FirstOrDefault()?.Name ?? "", Currency = c.Currency, Amount = amount.Value, Time = DateTime.UtcNow });
		return J.Ok("result", "withdrawalRequested");
	}

	IResult History(Customer c, Form f)
	{
		string type = f.S("type");
		DateTime.TryParse(f.S("startTime"), out var from); DateTime.TryParse(f.S("endTime"), out var to);
		var list = c.Txns.Where(t => (type is "" or "0" || t.Type == type) && (from == default || t.Time >= from) && (to == default || t.Time <= to))
			.OrderByDescending(t => t.Time).Skip((int)(f.Long("limitStart") ?? 0)).Take((int)(f.Long("limitOffset") ?? 20)).ToList();
		if (list.Count == 0) return J.Json(JsonValue.Create("errorNoData"));
		return J.Ok("result", list.Select(t => J.O("transactionId", t.Id, "amount", J.Money(t.Amount), "requestTime", J.Dt(t.Time), "type", t.Type,
			"status", t.Status, "paymentMethod", t.Method, "currency", t.Currency)));
	}

	IResult Receipt(Customer c, Form f)
	{
		var t = c.Txns.FirstOrDefault(x => x.Id == f.S("id") && x.Type == f.S("type"));
		if (t == null) return J.Fail("errorNoData");
		return J.Json(J.O("status", "true", "result", J.O("TransactionID", t.Id, "BankingHistoryType", t.Type, "amount", J.Money(t.Amount), "currency", t.Currency,
			"time", J.Dt(t.Time), "status", t.Status, "BankingHistoryTransactionMethod", t.Method, "creditCard", t.Card)));
	}

	// ---- regulation ----

	static readonly string[][] sPhaseFields =
	{
		new[] { "dayOfBirth", "monthOfBirth", "yearOfBirth", "nationality", "addressLineOne", "townOrCity", "postcode", "employmentStatus" },
		null,
		new[] { "uploadIdFileName", "uploadAddressFileName" },
	};

	IResult Regulation(int n, Session s, Form f)
	{
		var c = w.SessionCustomer(s);
		if (f["submitInput"] == null) return J.Ok("phase", c.Phase);
		if (n < 1 || n > 3 || c.Phase != n) return FormErrors(J.O("phase", c.Phase.ToString()), "errorOperationFailed");
		var errs = new JsonObject();
		var required = sPhaseFields[n - 1] ?? Content.RequiredSurvey(w);
		foreach (var k in required) if (f.S(k) == "") errs[k] = "errorRequired";
		if (n == 3) foreach (var k in required) if (f.S(k) != "" && !w.Uploads.Contains(f.S(k))) errs[k] = "errorInvalid";
		if (errs.Count > 0) return FormErrors(errs, "RegulationFailed");
		foreach (var p in f.All.Where(p => p.Key != "submitInput")) c.Regulation[p.Key] = p.Value;
		c.Phase = n + 1;
		return J.Ok("phase", c.Phase);
	}

	async Task<IResult> Upload(HttpContext ctx)
	{
		var body = new MemoryStream();
		await ctx.Request.Body.CopyToAsync(body);
		string cd = ctx.Request.Headers["Content-Disposition"].ToString();
		var m = Regex.Match(cd, "filename=\"?([^\";]+)");
		string name = Regex.Replace(m.Success ? m.Groups[1].Value : "document", @"[^A-Za-z0-9._-]", "_");
		if (body.Length == 0) return J.Json(J.O("files", J.A(new object[0]), "errors", "errorRequired"));
		lock (w)
		{
			string temp = $"tmp_{w.Uploads.Count + 1}_{name}";
			string dir = Path.Combine(Path.GetTempPath(), "platformserver-uploads");
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(Path.Combine(dir, temp), body.ToArray());
			w.Uploads.Add(temp);
			return J.Json(J.O("files", J.A(new[] { J.O("tempUploadFile", temp, "name", name, "size", body.Length) })));
		}
	}
}
