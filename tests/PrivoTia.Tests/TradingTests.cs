using System;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace PrivoTia.Tests
{
	// Products, assets, favourites, expiry, amount, and taking/cancelling binary, long-term and pairs positions.
	public class TradingTests
	{
		// Each top-menu product shows its own platform under its own caption.
		[Fact]
		public void ChoosesEachProductFromTheTopMenuAndSeesItsPlatform() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00");
			p.WaitUntil(() => Shown(p) == "EUR/USD", "the binary platform on EUR/USD");
			Assert.True(p.Shows("BINARY OPTION"));
			Assert.Matches(@"^\d\d:\d\d$", Expiry(p));

			Top(p, "Long term");
			p.WaitFor("LONG TERM");
			p.WaitUntil(() => Regex.IsMatch(Expiry(p), @"^\d\d/\d\d/\d\d \d\d:\d\d$"), "a long-term expiry date");

			Top(p, "Pairs");
			p.WaitFor("PAIRS");
			p.WaitUntil(() => Shown(p) == "Gold / Oil", "the pairs platform on Gold / Oil");
			Assert.True(Exact("Gold") && Exact("Oil"));

			Top(p, "60 seconds");
			p.WaitFor("60 SECONDS");
			p.WaitUntil(() => Exact("60") && Exact("120") && Exact("300"), "the 60-second expiries");

			Top(p, "Forex");
			p.WaitFor("FOREX");
			p.WaitUntil(() => Exact("BUY") && Exact("SELL") && Exact("Leverage"), "the forex platform");
			Assert.True(p.Shows("Stop loss") && p.Shows("Take profit"));
		}, Open());

		// An asset type from the combobox narrows the list; a typed name narrows it while typing (a name that matches
		// nothing empties it; Enter ends the search on all assets again); a click in the list selects the asset.
		[Fact]
		public void FindsAnAssetByTypeAndByNameAndSelectsIt() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00");
			p.WaitUntil(() => Shown(p) == "EUR/USD", "EUR/USD selected");
			Types(p, "Commodities");
			p.WaitUntil(() => Assets(p) == "Gold,Oil", "only commodities listed");
			p.WaitUntil(() => Shown(p) == "Gold", "Gold selected");

			Search(p, "zzz");
			p.WaitUntil(() => Assets(p) == string.Empty, "no asset listed");
			p.Type("\b\b\bjpy");
			p.WaitUntil(() => Assets(p) == "USD/JPY", "only USD/JPY listed");
			p.Key(KeyCode.Return);
			p.WaitUntil(() => Assets(p).StartsWith("EUR/USD,GBP/USD,USD/JPY,Gold"), "the search to end on all assets");
			Tap(p, "USD/JPY");
			p.WaitUntil(() => Shown(p) == "USD/JPY", "USD/JPY selected");
		}, Open());

		// "My assets" is empty until a star is set; then it lists just the favourite, and the desk trades it.
		[Fact]
		public void MarksAFavouriteAssetAndFindsItUnderMyAssets() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00");
			p.WaitUntil(() => Shown(p) == "EUR/USD", "EUR/USD selected");
			Types(p, "My assets");
			p.WaitFor("No tradable assets in this category");
			Assert.Equal(string.Empty, Assets(p));

			Types(p, "All assets");
			p.WaitUntil(() => Assets(p).Contains("GBP/USD"), "all assets listed");
			Rect gbp = p.Steady("GBP/USD").Rect;
			p.ClickAt(new Vector2(gbp.x - 63, gbp.center.y));
			Types(p, "My assets");
			p.WaitUntil(() => Assets(p) == "GBP/USD", "only the favourite listed");
			p.WaitUntil(() => Shown(p) == "GBP/USD", "GBP/USD selected");
		}, Open());

		// In the no-position time of the nearest expiry Call does nothing and "Next option" moves on; the combobox
		// chooses any later expiry, which stays chosen, with its payout, when the nearest expiry passes; the list then
		// holds the server's open expiries, the newest among them.
		[Fact]
		public void MovesToTheNextOptionInTheNoPositionTimeAndChoosesAnExpiry() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00", "Positions can no longer be taken in this option");
			string first = Expiry(p);
			Press(p, "Call");
			p.Frames(30);
			Assert.False(p.Shows("Confirmation"));

			Tap(p, "Next option");
			p.WaitUntil(() => Expiry(p) != first && p.Shows("75%"), "the next expiry open for positions");
			Assert.False(p.Shows("Positions can no longer be taken in this option"));

			// the desk renews its list a second before each expiry, and a tap on an item as it does is lost
			long next = OpenExpiries(p)[0];
			p.WaitUntil(() => DateTimeOffset.UtcNow.ToUnixTimeSeconds() is long now && (now < next - 10 || now > next + 1), "10 s clear of an expiry", 15f);
			Tap(p, Expiry(p));
			p.WaitUntil(() => ExpiryItems(p).Length == 4, "the four expiries listed");
			string last = ExpiryItems(p).Last().Text;
			Tap(p, () => ExpiryItems(p).LastOrDefault(), last);
			p.WaitUntil(() => Expiry(p) == last, "expiry " + last);
			Assert.True(p.Shows("75%"));
			long nearest = OpenExpiries(p)[0];
			p.WaitUntil(() => DateTimeOffset.UtcNow.ToUnixTimeSeconds() > nearest + 1, "the nearest expiry to pass", 70f);
			Assert.Equal(last, Expiry(p));
			Assert.True(p.Shows("75%"), "the chosen expiry lost its option");
			Tap(p, last);
			string[] open = OpenExpiries(p).Select(t => DateTimeOffset.FromUnixTimeSeconds(t).ToString("HH:mm")).ToArray();
			p.WaitUntil(() => ExpiryItems(p).Select(t => t.Text).SequenceEqual(open), "the server's expiries " + string.Join(" ", open), 2f);
			Tap(p, () => ExpiryItems(p).FirstOrDefault(t => t.Text == last), last);
			Press(p, "Call");
			ScreenText title = p.WaitFor("Confirmation");
			Assert.Contains(StandIn.ScreenText, t => t.Text == last && t.Rect.y > title.Rect.y);
		}, "--binary-length", "60", "--no-position", "1");

		// The amount keeps within the money policy (25–1000): a typed amount outside it is brought to the limit,
		// + and − step by 5, and the payout follows.
		[Fact]
		public void SetsTheAmountWithinTheLimits() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00");
			p.WaitUntil(() => Amount(p) == "$25", "the smallest amount");
			p.Fill(p.Steady(() => TopRow(p, "Investment"), "the amount"), "5000");
			p.Key(KeyCode.Return);
			p.WaitUntil(() => Amount(p) == "$1000", "the largest amount");
			p.WaitFor("$1,750.00 / $0.00");

			p.Fill(p.Steady(() => TopRow(p, "Investment"), "the amount"), "10");
			p.Key(KeyCode.Return);
			p.WaitUntil(() => Amount(p) == "$25", "the smallest amount");

			Rect amount = TopRow(p, "Investment").Rect;
			p.ClickAt(new Vector2(amount.xMax + 26, amount.center.y));
			p.WaitUntil(() => Amount(p) == "$30", "$30 after +");
			p.WaitFor("$52.50 / $0.00");
			p.ClickAt(new Vector2(amount.x - 26, amount.center.y));
			p.WaitUntil(() => Amount(p) == "$25", "$25 after -");
		}, Open());

		// The settings' money policy for binary options sets the step of + (10 here, where the default is 5).
		[Fact]
		public void TheSettingsMoneyPolicySetsTheAmountsStep() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00");
			p.WaitUntil(() => Amount(p) == "$25", "the smallest amount");
			Rect amount = p.Steady(() => TopRow(p, "Investment"), "the amount").Rect;
			p.ClickAt(new Vector2(amount.xMax + 26, amount.center.y));
			p.WaitUntil(() => Amount(p) == "$35", "$35 after +");
		}, Open("--download-setting", "MoneyPolicyInfo.binary.decimalPoints=2", "--download-setting", "MoneyPolicyInfo.binary.step=10"));

		// A call through the confirmation dialog is listed among the open positions and takes the amount from the
		// balance; a put the balance can't cover is refused.
		[Fact]
		public void TakesABinaryCallThroughTheConfirmationUntilTheFundsRunOut() => TestProgram.Run(p =>
		{
			LogIn(p, "$30.00");
			Press(p, "Call");
			p.WaitFor("Approve");
			Assert.True(p.Shows("Confirmation") && p.Shows("$43.75"));
			// the asset row's rate is live before Approve
			string rate = null;
			p.WaitUntil(() => (rate = ConfirmationRate(p)) != null, "the rate in the confirmation");
			p.WaitUntil(() => ConfirmationRate(p) != rate, "the confirmation's rate to move from " + rate);
			Tap(p, "Approve");
			p.WaitUntil(() => Row(p, "5001").Contains("EUR/USD") && Row(p, "5001").Contains("$25.00"), "the position among the open ones");
			p.WaitUntil(() => p.Balance() == "$5.00", "the balance to drop to $5.00");

			Press(p, "Put");
			Tap(p, "Approve");
			p.WaitFor("Not enough funds");
			p.Frames(30);
			Assert.Equal(string.Empty, Row(p, "5002"));
			Assert.Equal("$5.00", p.Balance());
		}, Open("--balance", "30"));

		// Where the configuration skips the confirmation, Put takes the position at once; the amount chosen stays
		// chosen when the data refresh after it rebuilds the money policy.
		[Fact]
		public void TakesBinaryPutsStraightThroughWhereTheConfirmationIsOff() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00");
			p.Fill(p.Steady(() => TopRow(p, "Investment"), "the amount"), "100");
			p.Key(KeyCode.Return);
			p.WaitUntil(() => Amount(p) == "$100", "$100 chosen");
			Press(p, "Put");
			p.WaitUntil(() => Row(p, "5001").Contains("$100.00"), "the position among the open ones");
			p.WaitUntil(() => p.Balance() == "$9,900.00", "the balance to drop by $100");

			p.WaitUntil(() => !p.Shows("Confirmation"), "the dialog to close");
			Assert.Equal("$100", Amount(p));
			Press(p, "Put");
			p.WaitUntil(() => Row(p, "5002").Contains("$100.00"), "the second position among the open ones");
			p.WaitUntil(() => p.Balance() == "$9,800.00", "the balance to drop by $100 again");
		}, Open("--mobile-setting", "tradeSettings.preconfirmationPopUp=0"));

		// Cancel during the countdown gives the position back; once the server's cancel window has passed the server
		// refuses and the position stays (the dialog still says Canceled: it doesn't wait for the answer).
		[Fact]
		public void CancelsAPositionDuringTheCountdown() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00");
			Press(p, "Call");
			Tap(p, "Approve");
			p.WaitUntil(() => Row(p, "5001") != string.Empty, "the position among the open ones");
			Tap(p, "Cancel");
			p.WaitFor("Canceled");
			p.WaitUntil(() => Row(p, "5001") == string.Empty && p.Balance() == "$10,000.00", "the position gone and the money back");

			Press(p, "Call");
			Tap(p, "Approve");
			p.WaitUntil(() => Exact("00:05"), "the countdown at 00:05");
			Tap(p, "Cancel");
			p.WaitUntil(() => !p.Shows("Confirmation"), "the dialog to close");
			p.Frames(30);
			Assert.Contains("EUR/USD", Row(p, "5002"));
			Assert.Equal("$9,975.00", p.Balance());
		}, Open("--mobile-setting", "tradeSettings.openPositionConfirmationScreenCountDown=10", "--cancel-window", "2"));

		// A long-term call (its expiry a date), the same way.
		[Fact]
		public void TakesALongTermCall() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00");
			Top(p, "Long term");
			p.WaitFor("LONG TERM");
			p.WaitUntil(() => Regex.IsMatch(Expiry(p), @"^\d\d/\d\d/\d\d \d\d:\d\d$"), "a long-term expiry");
			Press(p, "Call");
			Tap(p, "Approve");
			p.WaitUntil(() => Row(p, "5001").Contains("EUR/USD") && Row(p, "5001").Contains("$25.00"), "the position among the open ones");
			p.WaitUntil(() => p.Balance() == "$9,975.00", "the balance to drop");
		}, Open());

		// A pairs put (on the second asset of the pair), the same way.
		[Fact]
		public void TakesAPairsPut() => TestProgram.Run(p =>
		{
			LogIn(p, "$10,000.00");
			Top(p, "Pairs");
			p.WaitUntil(() => Shown(p) == "Gold / Oil", "the pairs platform on Gold / Oil");
			Press(p, "Put");
			p.WaitFor("Approve");
			Assert.True(p.Shows("$42.50"));
			Tap(p, "Approve");
			p.WaitUntil(() => Row(p, "5001").Contains("Gold / Oil") && Row(p, "5001").Contains("$25.00"), "the position among the open ones");
			p.WaitUntil(() => p.Balance() == "$9,975.00", "the balance to drop");
		}, Open());

		// Server options under which the nearest expiry of binary, long term and pairs stays open during a test.
		private static string[] Open(params string[] more)
		{
			return new[] { "--binary-length", "3600", "--no-position", "0" }.Concat(more).ToArray();
		}

		// Logs in as the demo user and waits for the balance (the desk reselects its asset on login) and for the nearest
		// option; options end on the hour, so a test doesn't go on in the last 20 s of one.
		private static void LogIn(TestProgram p, string balance, string option = "75%")
		{
			p.LogInAsDemo();
			p.WaitUntil(() => p.Balance() == balance, "the balance " + balance);
			p.WaitFor(option);
			p.WaitUntil(() => StandIn.ScreenText.Any(t => Regex.IsMatch(t.Text, @"^\d\d:(([0-4]\d|5[0-8]):\d\d|59:[0-3]\d)$")), "a clock not in the last 20 s of an hour");
		}

		// Clicks the middle of the text once it stays in place (a popping dialog scales it).
		private static void Tap(TestProgram p, string text)
		{
			p.ClickAt(p.Steady(text).Rect.center);
		}

		private static void Tap(TestProgram p, Func<ScreenText> find, string what)
		{
			p.ClickAt(p.Steady(find, what).Rect.center);
		}

		private static bool Exact(string text)
		{
			return StandIn.ScreenText.Any(t => t.Text == text);
		}

		// The top-menu item (the highest of the texts that read so).
		private static void Top(TestProgram p, string product)
		{
			Tap(p, () => StandIn.ScreenText.Where(t => t.Text == product).OrderBy(t => t.Rect.y).FirstOrDefault(), product);
		}

		// The platform's big Call/Put button (the tallest text that reads so).
		private static void Press(TestProgram p, string button)
		{
			Tap(p, () => StandIn.ScreenText.Where(t => t.Text == button).OrderByDescending(t => t.Rect.height).FirstOrDefault(), button);
		}

		// The asset the platform shows (left of its question; the code ends it with spaces and a \b).
		private static string Shown(TestProgram p)
		{
			ScreenText question = p.Find("Will the asset go up or down?");
			ScreenText asset = question == null ? null : StandIn.ScreenText.FirstOrDefault(t => Math.Abs(t.Rect.y - question.Rect.y) < 1 && Math.Abs(t.Rect.xMax - question.Rect.x) < 1);
			return asset == null ? null : asset.Text.Trim(' ', '\b');
		}

		private static string Amount(TestProgram p)
		{
			ScreenText shown = TopRow(p, "Investment");
			return shown == null ? string.Empty : shown.Text;
		}

		// The rate in the confirmation's asset row (beside its direction), or null.
		private static string ConfirmationRate(TestProgram p)
		{
			ScreenText title = p.Find("Confirmation");
			ScreenText call = title == null ? null : StandIn.ScreenText.FirstOrDefault(t => t.Text == "Call" && t.Rect.y > title.Rect.y);
			ScreenText rate = call == null ? null : StandIn.ScreenText.FirstOrDefault(t => t.Rect.y == call.Rect.y && Regex.IsMatch(t.Text, @"^\d+\.\d{5}$"));
			return rate == null ? null : rate.Text;
		}

		// The server's open binary expiries of EUR/USD (unix times), nearest first.
		private static long[] OpenExpiries(TestProgram p)
		{
			string json = TestProgram.Client().GetStringAsync("http://127.0.0.1:" + p.Server.HttpPort + "/PlatformAjax/getJsonFile/PlatformData.json").Result;
			return JsonDocument.Parse(json).RootElement.GetProperty("data").GetProperty("binaryOptions").EnumerateArray()
				.Where(o => o.GetProperty("optionType").GetString() == "1" && o.GetProperty("assetId").GetString() == "1")
				.Select(o => long.Parse(o.GetProperty("endDateTimestamp").GetString())).OrderBy(t => t).ToArray();
		}

		// The expiry chosen.
		private static string Expiry(TestProgram p)
		{
			ScreenText shown = TopRow(p, "Expiry");
			return shown == null ? string.Empty : shown.Text;
		}

		// The value shown under a caption of the platform's top row (the amount, the expiry).
		private static ScreenText TopRow(TestProgram p, string caption)
		{
			ScreenText top = StandIn.ScreenText.Where(t => t.Text == caption).OrderBy(t => t.Rect.y).FirstOrDefault();
			return top == null ? null : StandIn.ScreenText.FirstOrDefault(t => t.Rect.y > top.Rect.yMax && t.Rect.y < top.Rect.yMax + 5
				&& t.Rect.x >= top.Rect.x && t.Rect.x < top.Rect.xMax);
		}

		// Chooses an asset type through the combobox's arrow (right of the text it shows) and waits for its list to close.
		private static void Types(TestProgram p, string type)
		{
			ScreenText shown = TypeField(p);
			p.ClickAt(new Vector2(shown.Rect.xMax + 37, shown.Rect.center.y));
			Tap(p, () => StandIn.ScreenText.LastOrDefault(t => t.Text == type && t.Rect.y > shown.Rect.yMax), type);
			TypesClosed(p);
		}

		// Types into the asset type combobox (its list drops down on focus and closes on typing).
		private static void Search(TestProgram p, string text)
		{
			ScreenText shown = TypeField(p);
			p.ClickAt(shown.Rect.center);
			p.Steady(() => StandIn.ScreenText.LastOrDefault(t => t.Text == "My assets" && t.Rect.y > shown.Rect.yMax), "the types listed");
			p.Type(new string('\b', shown.Text.Length) + text);
			TypesClosed(p);
		}

		private static void TypesClosed(TestProgram p)
		{
			p.WaitUntil(() => !StandIn.ScreenText.Any(t => t.Rect.y > 190 && t.Rect.x < 480 && (t.Text == "All assets" || t.Text == "My assets")), "the types to close");
		}

		// The asset type combobox's text (or search), once steady.
		private static ScreenText TypeField(TestProgram p)
		{
			return p.Steady(() => StandIn.ScreenText.FirstOrDefault(t => t.Rect.y > 100 && t.Rect.yMax < 190 && t.Rect.x > 180 && t.Rect.xMax < 480), "the asset type");
		}

		// The expiries listed under the open expiry combobox, top to bottom.
		private static ScreenText[] ExpiryItems(TestProgram p)
		{
			ScreenText caption = StandIn.ScreenText.Where(t => t.Text == "Expiry").OrderBy(t => t.Rect.y).First();
			return StandIn.ScreenText.Where(t => t.Rect.x == caption.Rect.x && t.Rect.y > caption.Rect.yMax + 45 && Regex.IsMatch(t.Text, @"^\d\d:\d\d$"))
				.OrderBy(t => t.Rect.y).ToArray();
		}

		// The names in the asset list, top to bottom.
		private static string Assets(TestProgram p)
		{
			return string.Join(",", StandIn.ScreenText.Where(t => t.Rect.x > 200 && t.Rect.xMax <= 480 && t.Rect.y > 185 && t.Rect.y < 980)
				.OrderBy(t => t.Rect.y).Select(t => t.Text));
		}

		// The texts of the open-position row of that position id (empty when it isn't listed).
		private static string Row(TestProgram p, string id)
		{
			ScreenText cell = StandIn.ScreenText.FirstOrDefault(t => t.Text == id);
			return cell == null ? string.Empty : string.Join(" ", StandIn.ScreenText.Where(t => Math.Abs(t.Rect.y - cell.Rect.y) < 1).Select(t => t.Text));
		}
	}
}
