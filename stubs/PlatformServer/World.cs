// Stands in for the trading platform's server (which can't be had here): its state (accounts, sessions, assets,
// rates, options, positions) and the one-second clock that moves rates, opens and expires options and settles positions.
using System.Text.Json.Nodes;

namespace PlatformServer;

public class Asset
{
	public int Id, Tail; public string Name, Symbol, Type; public decimal Rate, Vol; public int? PairCall, PairPut;
	public List<(long T, decimal R)> Secs = new();   // one point a second, the last two hours
	public List<Candle> Mins = new();                // one candle a minute, the last thirty days
	public long Updated;
}
public class Candle { public long T; public decimal O, H, L, C; }

public class Option
{
	public long Id; public int AssetId, Type; // Type: 1 binary, 2 long term, 3 pairs, 4 sixty seconds
	public long Start, End; public decimal Profit, Loss; public int NoPos, NoRoll, MaxBuyOut, LastPos;
	public long? RuleId; public decimal? EndRate;
	public string Game => Type switch { 1 => "binary", 2 => "longTerm", 3 => "pairs", _ => "sixtySeconds" };
}
public class Rule60 { public long Id; public int AssetId, Profit, Loss; public string Range; public long Start, End; }
public class FxRule { public string Id; public int AssetId, Tail; public long Start, End; public decimal Coef, Spread; }

public class Position
{
	public long Id, CustomerId, OptionId, Time, End, CloseTime; public int AssetId, Rollovers;
	public string Game, Dir, Currency, Status = "open"; public decimal Amount, Rate, Payout, Profit, Loss; public decimal? CloseRate;
}
public class FxPosition
{
	public string Id, RuleId, Dir, Currency, Status = "open"; public long CustomerId, Time, CloseTime; public int AssetId, Contract;
	public decimal Investment, TakeProfit, StartRate, Payout; public decimal? EndRate;
}
public class Card { public int FundId; public string Name, Number, Type, ExpMonth, ExpYear, Holder; }
public class Txn { public string Id, Type, Status, Method, Card, Currency; public decimal Amount; public DateTime Time; }
public class Customer
{
	public long Id; public string Email, Password, First, Last, Phone, Country, State = "", City = "", Address = "", PostCode = "";
	public string Currency = "USD", VIP = "Regular", PersonalId = ""; public DateTime? Birthday; public decimal Balance;
	public List<Card> Cards = new(); public List<Txn> Txns = new(); public int Phase = 4; public Dictionary<string, string> Regulation = new();
	public Dictionary<string, int> Cancels = new(); public long Campaign = 1;
}
public class Session { public string Id, Captcha; public long? CustomerId; public DateTime Active = DateTime.UtcNow; }
public class Quote { public long Id, PositionId; public decimal Payout, Rate; public DateTime Expires; }

public class World
{
	public readonly Options Opt; public readonly string DataDir; public int HttpsPort, HttpPort;
	public readonly Random Rnd;
	public readonly List<Asset> Assets = new();
	public readonly List<Option> Options = new(), Expired = new();
	public readonly List<Rule60> Rules = new();
	public readonly List<FxRule> FxRules = new();
	public readonly Dictionary<long, Position> Positions = new();
	public readonly List<FxPosition> Fx = new();
	public readonly Dictionary<long, Customer> Customers = new();
	public readonly Dictionary<string, Session> Sessions = new();
	public readonly Dictionary<long, Quote> Quotes = new();
	public readonly Dictionary<string, long> AuthKeys = new();        // one-time keys for the redirect auto-logins
	public readonly Dictionary<string, long> ResetTokens = new();     // forgotten-password links
	public readonly HashSet<string> Uploads = new();                  // regulation documents received
	public readonly List<string> Outbox = new(), Logs = new(), Clicks = new();
	long mNextOption = 1001, mNextPosition = 5001, mNextCustomer = 101, mNextQuote = 777, mNextFund = 13, mNextTxn = 1, mNextFx = 1;
	Timer mTimer;

	public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	public static DateTime FromUnix(long t) => DateTimeOffset.FromUnixTimeSeconds(t).UtcDateTime;

	public World(Options opt, string dataDir)
	{
		Opt = opt; DataDir = dataDir; Rnd = opt.Seed.HasValue ? new Random(opt.Seed.Value) : new Random();
		foreach (JsonNode a in JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "assets.json"))).AsArray())
		{
			var asset = new Asset
			{
				Id = (int)a["id"], Name = (string)a["name"], Symbol = (string)a["symbol"], Type = (string)a["type"], Tail = (int)a["tail"],
				Rate = (decimal?)a["rate"] ?? 0, Vol = (decimal?)a["vol"] ?? 0, PairCall = (int?)a["call"], PairPut = (int?)a["put"]
			};
			Assets.Add(asset);
		}
		Backfill();
		var demo = new Customer
		{
			Id = 100, Email = "demo@privotia.local", Password = "demo1234", First = "Demo", Last = "Trader", Phone = "5550100",
			Country = "1", City = "Springfield", Address = "1 Main Street", PostCode = "12345", Balance = opt.Balance,
			Birthday = new DateTime(1980, 1, 1), Phase = Opt.RegulationPhase
		};
		demo.Cards.Add(new Card { FundId = 12, Name = "xxxx-xxxx-1111", Number = "4111111111111111", Type = "1", ExpMonth = "12", ExpYear = "2030", Holder = "Demo Trader" });
		demo.Txns.Add(new Txn { Id = "T" + mNextTxn++, Type = "deposit", Status = "approved", Method = "creditCard", Card = "xxxx-xxxx-1111", Currency = "USD", Amount = 10000.00m, Time = DateTime.UtcNow.AddDays(-1) });
		for (int i = 0; i < opt.History; i++)
			demo.Txns.Add(new Txn { Id = "T" + mNextTxn++, Type = i % 2 == 0 ? "withdrawal" : "deposit", Status = "approved", Method = "creditCard", Card = "xxxx-xxxx-1111", Currency = "USD", Amount = 100 + i, Time = DateTime.UtcNow.AddDays(-i).AddSeconds(-1) });
		Customers[demo.Id] = demo;
	}

	public Asset Asset(int id) => Assets.FirstOrDefault(a => a.Id == id);
	public Option Option(long id) => Options.FirstOrDefault(o => o.Id == id) ?? Expired.LastOrDefault(o => o.Id == id);

	public void Start()
	{
		lock (this) { Tick(); }
		mTimer = new Timer(_ => { lock (this) { try { Tick(); } catch (Exception e) { Console.WriteLine("tick: " + e); } } }, null, 1000 - DateTime.UtcNow.Millisecond, 1000);
	}

	double Gauss() => Math.Sqrt(-2 * Math.Log(1 - Rnd.NextDouble())) * Math.Cos(2 * Math.PI * Rnd.NextDouble());

	decimal Step(decimal rate, decimal vol, double seconds) =>
		Math.Round(rate * (decimal)Math.Exp((double)vol * Math.Sqrt(seconds) * Gauss()), 6);

	// Thirty days of minute candles and two hours of seconds, walked backwards from today's rate.
	void Backfill()
	{
		long now = Now, min0 = now / 60 * 60;
		foreach (var a in Assets.Where(x => x.PairCall == null))
		{
			var secs = new decimal[7200]; secs[7199] = a.Rate;
			for (int i = 7198; i >= 0; i--) secs[i] = Step(secs[i + 1], a.Vol, 1);
			for (int i = 0; i < 7200; i++) a.Secs.Add((now - 7199 + i, secs[i]));
			var mins = new List<Candle>();
			decimal c = secs[0];
			for (long t = (now - 7199) / 60 * 60 - 60; t > min0 - 30L * 86400; t -= 60)
			{
				decimal o = Step(c, a.Vol, 60), spread = Math.Abs(o - c) + a.Rate * a.Vol * 3;
				mins.Add(new Candle { T = t, O = o, C = c, H = Math.Max(o, c) + spread * (decimal)Rnd.NextDouble() / 2, L = Math.Min(o, c) - spread * (decimal)Rnd.NextDouble() / 2 });
				c = o;
			}
			mins.Reverse();
			a.Mins.AddRange(mins);
			foreach (var (t, r) in a.Secs) AddToCandle(a, t, r);
			a.Updated = now;
		}
		foreach (var p in Assets.Where(x => x.PairCall != null))
		{
			Asset call = Asset(p.PairCall.Value), put = Asset(p.PairPut.Value);
			p.Vol = (call.Vol + put.Vol) / 2;
			for (int i = 0; i < call.Secs.Count; i++) p.Secs.Add((call.Secs[i].T, PairRate(call.Secs[i].R, put.Secs[i].R)));
			for (int i = 0; i < call.Mins.Count && i < put.Mins.Count; i++)
			{
				Candle x = call.Mins[i], y = put.Mins[i];
				decimal o = PairRate(x.O, y.O), cl = PairRate(x.C, y.C);
				p.Mins.Add(new Candle { T = x.T, O = o, C = cl, H = Math.Max(o, cl), L = Math.Min(o, cl) });
			}
			p.Rate = p.Secs[^1].R; p.Updated = now;
		}
	}

	static decimal PairRate(decimal call, decimal put) => Math.Round(call / put, 6);

	static void AddToCandle(Asset a, long t, decimal r)
	{
		long m = t / 60 * 60;
		var last = a.Mins.Count > 0 ? a.Mins[^1] : null;
		if (last == null || last.T < m) a.Mins.Add(new Candle { T = m, O = r, H = r, L = r, C = r });
		else { last.C = r; last.H = Math.Max(last.H, r); last.L = Math.Min(last.L, r); }
		if (a.Mins.Count > 30 * 1440 + 10) a.Mins.RemoveRange(0, a.Mins.Count - 30 * 1440);
	}

	public decimal RateAt(Asset a, long t)
	{
		if (a.Secs.Count > 0 && t >= a.Secs[0].T)
		{
			int i = a.Secs.FindLastIndex(p => p.T <= t);
			return i < 0 ? a.Secs[0].R : a.Secs[i].R;
		}
		var c = a.Mins.LastOrDefault(x => x.T <= t) ?? a.Mins.FirstOrDefault();
		return c?.C ?? a.Rate;
	}

	public decimal Round(Asset a, decimal r) => Math.Round(r, a.Tail);

	void Tick()
	{
		long now = Now;
		foreach (var a in Assets.Where(x => x.PairCall == null)) Move(a, Step(a.Rate, a.Vol, 1), now);
		foreach (var p in Assets.Where(x => x.PairCall != null)) Move(p, PairRate(Asset(p.PairCall.Value).Rate, Asset(p.PairPut.Value).Rate), now);
		ExpireOptions(now);
		MakeOptions(now);
		Settle60(now);
		SettleForex(now);
		foreach (var q in Quotes.Values.Where(q => q.Expires < DateTime.UtcNow).ToList()) Quotes.Remove(q.Id);
		foreach (var s in Sessions.Values.Where(s => (DateTime.UtcNow - s.Active).TotalSeconds > Opt.SessionTimeout).ToList())
		{
			Sessions.Remove(s.Id);
			if (s.CustomerId != null) Console.WriteLine($"session of customer {s.CustomerId} dropped after {Opt.SessionTimeout} s idle");
		}
	}

	void Move(Asset a, decimal rate, long now)
	{
		a.Rate = rate; a.Updated = now;
		a.Secs.Add((now, rate));
		if (a.Secs.Count > 7200) a.Secs.RemoveRange(0, a.Secs.Count - 7200);
		AddToCandle(a, now, rate);
	}

	// Options of each product open on a clock: `count` expiries are always open, each ending on a multiple of `length`;
	// the next one opens `Lead` seconds before the nearest ends, so a client that refetches then lists it by that end.
	public const int Lead = 5;

	void MakeOptions(long now)
	{
		foreach (var a in Assets)
		{
			if (a.PairCall == null)
			{
				Ensure(a, 1, Opt.BinaryLength, 4, 75, 100, now);
				Ensure(a, 2, Opt.LongTermLength, 3, 80, 95, now);
			}
			else Ensure(a, 3, Opt.PairsLength, 3, 70, 100, now);
		}
		long day = now / 86400 * 86400;
		if (Rules.Count == 0)
			foreach (var a in Assets.Where(x => x.PairCall == null && x.Type != "indices"))
				Rules.Add(new Rule60 { Id = 700 + a.Id, AssetId = a.Id, Range = "25,50,100,250", Profit = 75, Loss = 100, Start = day, End = day + 365L * 86400 });
		foreach (var r in Rules)
			if (!Options.Any(o => o.Type == 4 && o.RuleId == r.Id && o.End > now))
				Options.Add(new Option { Id = mNextOption++, AssetId = r.AssetId, Type = 4, Start = day, End = day + 86400, Profit = r.Profit, Loss = r.Loss, RuleId = r.Id });
		FxRules.RemoveAll(f => f.End <= now && !Fx.Any(p => p.RuleId == f.Id && p.Status == "open"));
		foreach (var a in Assets.Where(x => x.Type == "currencies"))
			if (!FxRules.Any(f => f.AssetId == a.Id && f.End > now))
				FxRules.Add(new FxRule { Id = "FX" + a.Id + "-" + FromUnix(day).ToString("yyyyMMdd"), AssetId = a.Id, Start = day, End = day + 86400, Tail = a.Tail, Coef = a.Tail >= 5 ? 10000 : 100, Spread = a.Tail >= 5 ? 0.0002m : 0.02m });
	}

	void Ensure(Asset a, int type, int length, int count, decimal profit, decimal loss, long now)
	{
		long first = (now / length + 1) * length;
		bool longOnes = length >= (type == 2 ? 86400 : 600);
		for (long end = first; end <= now + Lead + count * (long)length; end += length)
		{
			if (Options.Any(o => o.AssetId == a.Id && o.Type == type && o.End == end)) continue;
			Options.Add(new Option
			{
				Id = mNextOption++, AssetId = a.Id, Type = type, Start = end - Lead - count * (long)length, End = end, Profit = profit, Loss = loss,
				NoPos = Opt.NoPosition is int m ? m : longOnes ? (type == 2 ? 60 : 2) : 0, NoRoll = longOnes ? (type == 2 ? 120 : 5) : 0,
				MaxBuyOut = longOnes ? (type == 2 ? 60 : 3) : 0, LastPos = longOnes ? (type == 2 ? 60 : 2) : 0
			});
		}
	}

	void ExpireOptions(long now)
	{
		foreach (var o in Options.Where(o => o.End <= now).ToList())
		{
			Options.Remove(o);
			var a = Asset(o.AssetId);
			o.EndRate = Round(a, RateAt(a, o.End));
			if (o.Type != 4) Expired.Add(o);
			foreach (var p in Positions.Values.Where(p => p.OptionId == o.Id && p.Status == "open" && p.Game != "sixtySeconds")) Settle(p, o.EndRate.Value, o.End);
		}
		if (Expired.Count > 20000) Expired.RemoveRange(0, Expired.Count - 20000);
	}

	void Settle60(long now)
	{
		foreach (var p in Positions.Values.Where(p => p.Status == "open" && p.Game == "sixtySeconds" && p.End <= now).ToList())
		{
			var a = Asset(p.AssetId);
			Settle(p, Round(a, RateAt(a, p.End)), p.End);
		}
	}

	void Settle(Position p, decimal endRate, long t)
	{
		int cmp = Math.Sign(endRate - p.Rate) * (p.Dir == "call" ? 1 : -1);
		p.Status = cmp > 0 ? "won" : cmp < 0 ? "lost" : "tie";
		p.Payout = Math.Round(cmp > 0 ? p.Amount * (1 + p.Profit / 100) : cmp < 0 ? p.Amount * (1 - p.Loss / 100) : p.Amount, 2);
		p.CloseRate = endRate; p.CloseTime = t;
		if (Customers.TryGetValue(p.CustomerId, out var c)) c.Balance += p.Payout;
	}

	// Forex: value = investment + direction x (rate - start) x contracts x coefficient; closed at take-profit, stop-loss or the rule's end.
	public decimal FxValue(FxPosition p, decimal rate)
	{
		var r = FxRules.First(f => f.Id == p.RuleId);
		decimal pnl = (p.Dir == "call" ? 1 : -1) * (rate - p.StartRate) * p.Contract * r.Coef;
		return Math.Round(Math.Clamp(p.Investment + pnl, 0, p.Investment + p.TakeProfit), 2);
	}

	void SettleForex(long now)
	{
		foreach (var p in Fx.Where(p => p.Status == "open").ToList())
		{
			var rule = FxRules.First(f => f.Id == p.RuleId);
			decimal rate = Asset(p.AssetId).Rate, v = FxValue(p, rate);
			if (v <= 0 || v >= p.Investment + p.TakeProfit || now >= rule.End) CloseFx(p, rate, v, now >= rule.End ? "expired" : v <= 0 ? "stopLoss" : "takeProfit");
		}
	}

	public void CloseFx(FxPosition p, decimal rate, decimal value, string status)
	{
		p.Status = status; p.EndRate = rate; p.Payout = value; p.CloseTime = Now;
		if (Customers.TryGetValue(p.CustomerId, out var c)) c.Balance += value;
	}

	// Price of selling a binary position now: the chance of winning under the asset's own volatility, less a margin.
	public decimal BuyOutPrice(Position p)
	{
		var a = Asset(p.AssetId);
		double left = Math.Max(1, p.End - Now), sigma = (double)a.Vol * Math.Sqrt(left);
		double d = Math.Log((double)(a.Rate / p.Rate)) * (p.Dir == "call" ? 1 : -1) / sigma;
		double prob = 0.5 * (1 + Erf(d / Math.Sqrt(2)));
		double value = (double)p.Amount * ((1 + (double)p.Profit / 100) * prob + (1 - (double)p.Loss / 100) * (1 - prob));
		return Math.Round((decimal)value * 0.95m, 2);
	}

	static double Erf(double x)
	{
		double t = 1 / (1 + 0.3275911 * Math.Abs(x));
		double y = 1 - (((((1.061405429 * t - 1.453152027) * t) + 1.421413741) * t - 0.284496736) * t + 0.254829592) * t * Math.Exp(-x * x);
		return x >= 0 ? y : -y;
	}

	public long NewPositionId() => mNextPosition++;
	public long NewCustomerId() => mNextCustomer++;
	public long NewQuoteId() => mNextQuote++;
	public int NewFundId() => (int)mNextFund++;
	public string NewTxnId() => "T" + mNextTxn++;
	public string NewFxId() => "F-" + mNextFx++;

	public Session NewSession(string id = null)
	{
		var s = new Session { Id = id ?? Convert.ToHexString(Guid.NewGuid().ToByteArray()).ToLowerInvariant()[..26] };
		Sessions[s.Id] = s;
		return s;
	}

	public Customer SessionCustomer(Session s) => s?.CustomerId is long id && Customers.TryGetValue(id, out var c) ? c : null;

	// The money limits of the settings (customer limits when set, VIP or regular by group).
	public (decimal Min, decimal Max) PositionLimits(Customer c) => c.VIP == "VIP" ? (100m, 5000m) : (25m, 1000m);
}
