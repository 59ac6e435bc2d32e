using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace PrivoTia.Tests
{
	// Positions and information, each from the start as a user goes through it.
	public class PositionsInfoTests
	{
		// A call taken on the desk shows in the desk's panel with its estimated profit, only under its own game;
		// its row opens the position's chart; the positions screen lists it by game too.
		[Fact]
		public void OpenPositionShowsByGameWithEstimatedProfitAndOpensItsChart() => TestProgram.Run(p =>
		{
			p.WaitFor("Today's traders' choice");
			p.LogInAsDemo();
			// the option ends on the hour: not in its last minute
			p.WaitUntil(() => Regex.IsMatch(Clock(p) ?? "", @":([0-4]\d|5[0-8]):\d\d$"), "a clock not in the last minute of an hour", 70f);
			// The desk's Call, left of x 1500. The traders' choice also shows a Call, right of x
			// 1500.
			Click(p, "Call", r => r.x < 1500);
			Approve(p);
			// On a fresh server the first position taken is 5001.
			ScreenText id = p.WaitFor("5001");
			Rect asset = Find(p, "Asset", r => r.y > 600).Rect;
			// The asset must sit on the id's line and inside the horizontal span of the panel's
			// Asset caption.
			Assert.Contains(StandIn.ScreenText, t => t.Text == "EUR/USD" && t.Rect.y == id.Rect.y && t.Rect.x >= asset.x && t.Rect.xMax <= asset.xMax);
			// With a single open position, the total estimated profit equals that row's payout.
			p.WaitUntil(() => Cell(p, "Payout", "5001") == Right(p, "Total estimated profit"), "the estimated profit to be the row's payout");
			Assert.Matches(@"^\$\d+\.\d\d$", Right(p, "Total estimated profit"));

			// The panel's Long term tab lists no binary positions; the Binary option tab brings
			// this one back.
			Click(p, "Long term", r => r.y > 600);
			p.WaitUntil(() => !p.Shows("5001"), "the binary position to leave the long term list");
			Click(p, "Binary option", r => r.y > 600);
			p.WaitFor("5001");

			// the list is built again when the position is finally approved (which closes an open chart): tap again then;
			// with no cancel that is when it is taken, and the list is built once more 3 s later
			StandIn.RunUntil(() => false, 4f);
			// The row is read once, after the rebuilds have settled. Later clicks aim at its
			// height in the Chart column.
			Rect row = p.Find("5001").Rect;
			p.WaitUntil(() =>
			{
				if (!p.Shows("Sell this position before expiry"))
				{
					// Taps only while the chart is shut, since a tap on an open chart closes it.
					Click(p, "Chart", r => r.y > 600, row.center.y);
				}
				// Five-decimal rates below the row and left of x 1180 mean the chart has drawn.
				return StandIn.RunUntil(() => StandIn.ScreenText.Any(t => t.Rect.y > row.yMax && t.Rect.x < 1180 && Regex.IsMatch(t.Text, @"^\d+\.\d{5}$")), 1f);
			}, "the position's chart with its rates");
			Assert.True(p.Shows("Sell this position before expiry"));
			// No rate may reach right of the sell notice's left edge.
			Assert.DoesNotContain(StandIn.ScreenText, t => t.Rect.y > row.yMax && Regex.IsMatch(t.Text, @"^\d+\.\d{5}$") && t.Rect.xMax > p.Find("Sell this position before expiry").Rect.x);
			// it stays open over the customer data's refreshes (every 15 s at the most) that bring no change of the positions
			Assert.False(StandIn.RunUntil(() => !p.Shows("Sell this position before expiry"), 20f), "the chart closed by itself");
			Click(p, "Chart", r => r.y > 600, row.center.y);
			p.WaitUntil(() => !p.Shows("Sell this position before expiry"), "the chart to close");

			Click(p, "Open positions", r => r.x < 170);
			p.WaitUntil(() => Find(p, "5001", r => r.y < 600) != null, "the position on the positions screen");
			// The "1" must lie inside the count shown on the Open positions tab, between x 170 and
			// 300.
			Assert.Contains(StandIn.ScreenText, t => t.Text == "1" && Find(p, "Open positions", r => r.x > 170 && r.x < 300).Rect.Contains(t.Rect.center));
			Click(p, "Pairs", r => r.y > 150 && r.y < 600);
			p.WaitUntil(() => !p.Shows("5001"), "the binary position to leave the pairs list");
		}, "--binary-length", "3600", "--no-position", "0", "--download-setting", "DisableTakePositionCancel=true");

		// 21 expired positions (one on GBP/USD, then 20 on EUR/USD) on the positions screen: a date with none shows
		// none, the asset filter keeps GBP/USD's only, and scrolling to the end of the 20 newest brings the 21st.
		[Fact]
		public void ExpiredPositionsFilterByDateAndAssetAndPageOnScrolling() => TestProgram.Run(p =>
		{
			p.WaitFor("Today's traders' choice");
			p.LogInAsDemo();
			// Math.Max evaluates its arguments left to right. GBP/USD's call is therefore taken
			// first and gets 5001, and EUR/USD's get 5002 to 5021.
			long end = Math.Max(TakeCalls(p, 2, 1), TakeCalls(p, 1, 20));
			// One second past the later expiry, as a margin.
			p.WaitUntil(() => DateTimeOffset.UtcNow.ToUnixTimeSeconds() > end + 1, "the positions to expire");

			Click(p, "Open positions", r => r.x < 170);
			Click(p, "Expired positions", r => r.x < 400);
			p.WaitFor("5021");
			Rect asset = Find(p, "Asset", r => r.x < 600).Rect;
			Assert.Contains(StandIn.ScreenText, t => t.Text == "EUR/USD" && t.Rect.y == p.Find("5021").Rect.y && t.Rect.x >= asset.x && t.Rect.xMax <= asset.xMax);
			Rect date = p.WaitFor("Date").Rect;
			// The date field opens 60 px right of its caption. The other day is picked from its
			// list below the caption, within 400 px.
			Choose(p, new Vector2(date.xMax + 60, date.center.y), OtherDay(), r => r.y > date.yMax && r.x < date.x + 400);
			p.WaitUntil(() => !p.Shows("5021"), "no positions on another day");
			// Clicking the field once more must bring today's positions back.
			StandIn.Click(new Vector2(date.xMax + 60, date.center.y));
			p.WaitFor("5021");

			Choose(p, Find(p, "All assets", r => r.x > 700).Rect.center, "GBP/USD", r => r.y > 300);
			p.WaitUntil(() => p.Shows("5001") && !p.Shows("5021"), "only the GBP/USD position");
			// The filter now shows GBP/USD, so that is where the dropdown is opened.
			Choose(p, Find(p, "GBP/USD", r => r.x > 700).Rect.center, "All assets", r => r.y > 260);
			p.WaitFor("5021");
			Vector2 list = p.Find("5021").Rect.center;
			// Five notches per frame until the oldest position, 5001, loads beyond the first 20.
			p.WaitUntil(() =>
			{
				StandIn.Scroll(list, -5f);
				p.Frames(1);
				return p.Shows("5001");
			}, "the 21st position after scrolling to the end", 15f);
		}, "--binary-length", "10");

		// The desk's expiry rates of today list every asset; the asset filter keeps EUR/USD's; another day has none.
		[Fact]
		public void ExpiryRatesFilterByAssetAndDate() => TestProgram.Run(p =>
		{
			p.WaitFor("Today's traders' choice");
			p.LogInAsDemo();
			// Tapped again until the rates have loaded and a Gold row shows below y 800.
			p.WaitUntil(() =>
			{
				Click(p, "Expiry rates", r => r.y > 600);
				return StandIn.RunUntil(() => Find(p, "Gold", r => r.y > 800) != null, 2f);
			}, "a Gold expiry rate");
			Assert.NotNull(Find(p, "EUR/USD", r => r.y > 800));

			Choose(p, Find(p, "All assets", r => r.x > 700).Rect.center, "EUR/USD", r => r.x > 800 && r.y > 800);
			// Left of x 800 counts the list's rows only, not the dropdown's EUR/USD item.
			p.WaitUntil(() => Find(p, "Gold", r => r.y > 800) == null && Find(p, "EUR/USD", r => r.y > 800 && r.x < 800) != null, "EUR/USD's rates only");

			Rect date = Find(p, "Date", r => r.y > 600).Rect;
			// The day item is taken from within 400 px of the caption, but not from the caption's
			// own line.
			Choose(p, new Vector2(date.xMax + 60, date.center.y), OtherDay(), r => r.x >= date.x - 5 && r.x < date.x + 400 && r.y != date.y);
			p.WaitUntil(() => Find(p, "EUR/USD", r => r.y > 800 && r.x < 800) == null, "no rates on another day");
		}, "--binary-length", "10");

		// The asset index lists each category's assets; a tapped asset shows its description.
		[Fact]
		public void AssetIndexListsCategoriesAndDescribesAnAsset() => TestProgram.Run(p =>
		{
			p.WaitFor("Today's traders' choice");
			p.LogInAsDemo();
			Click(p, "Asset index", r => r.x < 170);
			p.WaitUntil(() => Find(p, "EUR/USD", r => r.x > 400) != null, "the currencies");
			Click(p, "Commodities", r => r.x < 400);
			p.WaitUntil(() => Find(p, "Gold", r => r.x > 400) != null && Find(p, "EUR/USD", r => r.x > 400) == null, "the commodities");
			Click(p, "Gold", r => r.x > 400);
			p.WaitFor("Gold, quoted in US dollars per troy ounce.");
		});

		// The FAQ (shown while no asset is chosen) keeps the questions that match the search; a tapped question shows
		// its answer; a search with no match leaves none.
		[Fact]
		public void FaqSearchKeepsMatchingQuestions() => TestProgram.Run(p =>
		{
			p.WaitFor("Today's traders' choice");
			p.LogInAsDemo();
			Click(p, "Asset index", r => r.x < 170);
			ScreenText caption = p.WaitFor("Frequently asked questions");
			// The search field lies 25 px under the caption.
			Vector2 search = new Vector2(caption.Rect.center.x, caption.Rect.yMax + 25);
			p.ClickAt(search);
			p.Type("rollover");
			p.Click("Frequently asked questions");
			p.WaitUntil(() => p.Shows("What is a rollover?") && !p.Shows("What is a binary option?") && Find(p, "Trading", r => true) == null, "only the rollover question");
			p.Click("What is a rollover?");
			p.WaitFor("Moving a losing position to a later expiry");

			p.ClickAt(search);
			// One backspace per letter of "rollover" (8), then "zzz".
			p.Type(new string('\b', "rollover".Length) + "zzz");
			// The field must show zzz before the list is judged.
			p.WaitFor("zzz");
			p.WaitUntil(() => !p.Shows("What is a rollover?") && !p.Shows("Moving a losing position"), "no question for zzz");
		});

		// The news reader shows the chosen feed's stories.
		[Fact]
		public void NewsReaderShowsTheChosenFeed() => TestProgram.Run(p =>
		{
			// The next whole ten seconds: for example, 1,000,003 gives 1,000,010.
			long expiry = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 10 + 1) * 10;
			p.WaitFor("in the last hour, now");
			p.WaitUntil(() => DateTimeOffset.UtcNow.ToUnixTimeSeconds() > expiry + 1, "an option to expire");
			Choose(p, Find(p, "Market news", r => r.x > 1500).Rect.center, "Expiries", r => r.x > 1500);
			p.WaitFor("option expired at");
			Assert.False(p.Shows("in the last hour, now"));
		}, "--binary-length", "10");

		// A long term call on EUR/USD turns its traders' choice to calls; GBP/USD's stays even; the market
		// directions calendar shows this month for the chosen asset and goes with it.
		[Fact]
		public void TradersChoiceAndMarketDirectionsFollowTheChosenAsset() => TestProgram.Run(p =>
		{
			p.WaitFor("Today's traders' choice");
			p.LogInAsDemo();
			// The calendar's month caption uses invariant short names, so it does not depend on
			// the machine's culture.
			p.WaitFor(DateTime.UtcNow.ToString("MMM yyyy", System.Globalization.CultureInfo.InvariantCulture));
			Assert.True(p.Shows("Market directions"));
			// The Long term tab at the top, not the panel's.
			Click(p, "Long term", r => r.y < 100);
			Click(p, "Call", r => r.x < 1500);
			Approve(p);
			// One long term call and no puts gives 100% calls.
			p.WaitUntil(() => Choice(p, "Call") == "100%" && Choice(p, "Put") == "0%", "the traders' choice to go to calls");

			Click(p, "GBP/USD", r => r.x < 500);
			p.WaitUntil(() => Choice(p, "Call") == "50%" && Choice(p, "Put") == "50%", "GBP/USD's even choice");

			Click(p, "Asset index", r => r.x < 170);
			p.WaitUntil(() => !p.Shows("Market directions") && !p.Shows("Today's traders' choice"), "no asset, no trends");
		}, "--binary-length", "10", "--no-position", "0");

		// The bottom bar's clock runs on the platform's time (UTC here) and shows the user's name once logged in.
		[Fact]
		public void ClockRunsOnPlatformTimeAndNameShowsOnLogin() => TestProgram.Run(p =>
		{
			p.WaitFor("Save password");
			p.WaitFor("Guest");
			string time = Clock(p);
			double late = (DateTime.UtcNow.TimeOfDay - TimeSpan.Parse(time)).TotalSeconds;
			// The difference is taken modulo a day, so a reading across midnight still passes:
			// late = -86,398 gives 2.
			Assert.InRange(late - Math.Round(late / 86400) * 86400, -3, 3);
			p.WaitUntil(() => Clock(p) != time, "the clock to move from " + time);

			p.LogInAsDemo();
			Assert.False(p.Shows("Guest"));
		});

		// Approves the confirmation, then keeps the position (Approve again while it could still be canceled), clicking
		// until the dialog has gone (it takes no clicks while it pops up).
		private static void Approve(TestProgram p)
		{
			p.WaitFor("Approve");
			p.WaitUntil(() =>
			{
				// Clicks only while Approve shows; the dialog takes no clicks while it is popping
				// up.
				if (p.Shows("Approve"))
				{
					p.Click("Approve");
					p.Frames(10);
				}
				return !p.Shows("Confirmation");
			}, "the confirmation to close");
		}

		// Opens the dropdown at field (clicking again if it did not open) and chooses item (where it is) in its list.
		private static void Choose(TestProgram p, Vector2 field, string item, Func<Rect, bool> where)
		{
			p.WaitUntil(() =>
			{
				// Clicks the field again on each try, until item shows within 1 s.
				StandIn.Click(field);
				return StandIn.RunUntil(() => Find(p, item, where) != null, 1f);
			}, "\"" + item + "\" in the dropdown");
			Click(p, item, where);
		}

		// A day of this month other than today, as the calendar shows it.
		private static string OtherDay()
		{
			// On the 1st of the month, today is 1, so 2 is used.
			return DateTime.UtcNow.Day == 1 ? "2" : "1";
		}

		// The first text on screen equal to text whose rect is where.
		private static ScreenText Find(TestProgram p, string text, Func<Rect, bool> where)
		{
			return StandIn.ScreenText.FirstOrDefault(t => t.Text == text && where(t.Rect));
		}

		// Clicks text where it is (waiting for it), at the height y if given.
		private static void Click(TestProgram p, string text, Func<Rect, bool> where, float? y = null)
		{
			p.WaitUntil(() => Find(p, text, where) != null, "\"" + text + "\"");
			Rect rect = Find(p, text, where).Rect;
			p.ClickAt(new Vector2(rect.center.x, y ?? rect.center.y));
		}

		// What a row (the line of rowText) shows under the column caption.
		private static string Cell(TestProgram p, string caption, string rowText)
		{
			Rect column = Find(p, caption, r => r.y > 600).Rect, row = p.Find(rowText).Rect;
			// The cell must share the caption's exact left edge and the row's exact top. Gives
			// null if there is none.
			return StandIn.ScreenText.FirstOrDefault(t => t.Rect.x == column.x && t.Rect.y == row.y)?.Text;
		}

		// The amount shown right of a caption, on its line.
		private static string Right(TestProgram p, string caption)
		{
			Rect c = p.Find(caption).Rect;
			return StandIn.ScreenText.FirstOrDefault(t => t.Rect.y == c.y && t.Rect.x > c.xMax && t.Text.StartsWith("$"))?.Text;
		}

		// The percentage the traders' choice shows for Call or Put.
		private static string Choice(TestProgram p, string side)
		{
			ScreenText label = Find(p, side, r => r.x > 1500);
			// Null while the traders' choice is not shown.
			return label == null ? null : StandIn.ScreenText.FirstOrDefault(t => t.Rect.y == label.Rect.y && t.Rect.x > label.Rect.xMax && t.Text.EndsWith("%"))?.Text;
		}

		// The time of the bottom bar's clock.
		private static string Clock(TestProgram p)
		{
			// The clock sits below y 900 and reads hh:mm:ss.
			return StandIn.ScreenText.FirstOrDefault(t => t.Rect.y > 900 && Regex.IsMatch(t.Text, @"^\d\d:\d\d:\d\d$"))?.Text;
		}

		// Takes count calls of $25 on assetId's binary option that expires first, as the same user on another device
		// (through the server's API); returns when they expire (unix seconds).
		private static long TakeCalls(TestProgram p, int assetId, int count)
		{
			using HttpClient http = TestProgram.Client();
			http.BaseAddress = new Uri(p.Server.BaseUrl);
			TestProgram.Post(http, "/PlatformAjax/login", "email", "demo@privotia.local", "password", "demo1234");
			using JsonDocument data = JsonDocument.Parse(http.GetStringAsync("/PlatformAjax/getJsonFile/PlatformData.json").Result);
			JsonElement option = data.RootElement.GetProperty("data").GetProperty("binaryOptions").EnumerateArray()
				.Where(o => o.GetProperty("optionType").GetString() == "1" && o.GetProperty("assetId").GetString() == assetId.ToString()
					&& long.Parse(o.GetProperty("endDateTimestamp").GetString()) > DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 4)
				.OrderBy(o => long.Parse(o.GetProperty("endDateTimestamp").GetString())).First();
			for (int i = 0; i < count; i++)
			{
				string answer = TestProgram.Post(http, "/PlatformAjax/action/BinaryTakePosition", "optionId", option.GetProperty("id").GetString(), "position", "call", "amount", "25");
				// Every answer must carry a positionId; otherwise the test stops here.
				Assert.Contains("positionId", answer);
			}
			return long.Parse(option.GetProperty("endDateTimestamp").GetString());
		}
	}
}
