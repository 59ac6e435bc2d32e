using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace PrivoTia.Tests
{
	// 60 seconds, forex, the strategy calculator, selling, rolling over and doubling up an open
	// option, and the live graph.
	public class TradingExtrasTests
	{
		// A 60-second call of the largest amount offered ("+" stops there), for 5 seconds: its row counts down,
		// then it settles (leaves the open positions, the balance has its result, the expired positions list it).
		[Fact]
		public void SixtySecondCallCountsDownAndSettles() => TestProgram.Run(p =>
		{
			// Every step below waits for the demo balance of 10000 first, so the balance checks
			// further on count from it.
			LogIn(p);
			ChooseProduct(p, 3);
			p.WaitFor("60 SECONDS");
			ScreenText amount = p.WaitFor("$25");
			for (int i = 0; i < 5; i++)
			{
				// the "+" icon right of the amount; the amounts offered are 25, 50, 100, 250
				p.ClickAt(new Vector2(amount.Rect.xMax + 26, amount.Rect.center.y));
			}
			p.WaitFor("$250");
			ScreenText sixty = p.WaitFor("60");
			// Picks the "5" on the same row as "60", so only the 5-second expiry of the
			// "--sixty-expiries" list matches and no other "5" on screen does.
			p.ClickAt(StandIn.ScreenText.First(t => t.Text == "5" && t.Rect.y == sixty.Rect.y).Rect.center);

			p.Click("Call");
			p.Click("Approve");
			// 10000 − 250, the amount reached by the "+" clicks.
			p.WaitUntil(() => Balance(p) == 9750m, "the balance to drop by 250");
			ScreenText id = Await(p, () => Rows(p).FirstOrDefault(), "the open position");
			List<int> seconds = new List<int>();
			p.WaitUntil(() =>
			{
				// The seconds left are a one- or two-digit text inside the Time column of this
				// position's row.
				ScreenText left = Row(p, id).FirstOrDefault(t => Regex.IsMatch(t.Text, @"^\d{1,2}$") && Within(t, Caption(p, "Time")));
				// A reading is added only when it differs from the last one, so two entries are
				// two distinct seconds, not the same second seen twice.
				if (left != null && (seconds.Count == 0 || seconds[seconds.Count - 1] != int.Parse(left.Text)))
				{
					seconds.Add(int.Parse(left.Text));
				}
				return seconds.Count >= 2;
			}, "the countdown");
			Assert.True(seconds[1] < seconds[0], "counts down: " + string.Join(",", seconds));

			// Waits up to 20 s, long enough for the 5-second expiry.
			p.WaitUntil(() => !Rows(p).Any(t => t.Text == id.Text), "the position to leave the open positions", 20f);
			// Lost: 9750; tie: the 250 comes back, 10000; won: 9750 + 250 × 1.75 = 10187.50.
			Assert.Contains(Balance(p), new[] { 9750m, 10000m, 10187.50m });
			// the row leaves at its expiry; the server settles it within a second, and only then does the expired list have it
			long settled = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 2;
			p.WaitUntil(() => DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= settled, "the server's next second");
			p.Click("Expired positions");
			p.WaitFor(id.Text);
			p.WaitUntil(() => new[] { "Won", "Lost", "Tie" }.Any(r => StandIn.ScreenText.Any(t => t.Text == r)), "its result");
		}, "--sixty-expiries", "5,10,60");

		// Forex BUY: the investment is held within its limits (5000 becomes 1000), leverage 1:200 on 100 makes
		// 2 contracts; the stop loss lies below the rate and the take profit above; approving takes the investment.
		[Fact]
		public void ForexBuyWithLeverageStopLossAndTakeProfit() => TestProgram.Run(p =>
		{
			LogIn(p);
			ChooseProduct(p, 4);
			p.WaitFor("FOREX");
			p.WaitFor("BUY");
			// the investment (left) and the take profit (right)
			ScreenText investment = StandIn.ScreenText.Where(t => t.Text == "$10").OrderBy(t => t.Rect.x).First();
			p.Fill(investment, "5000");
			p.Key(KeyCode.Return);
			// The 5000 typed is brought down to the 1000 limit before it can be refilled.
			p.WaitFor("$1000");
			p.Fill("$1000", "100");
			p.Key(KeyCode.Return);
			p.WaitFor("$100");
			p.Click("1:200");
			p.WaitUntil(() => StandIn.ScreenText.Any(t => t.Text.EndsWith("Contracts 2")), "2 contracts");
			p.WaitFor("$2.00");

			decimal stopLoss = 0, takeProfit = 0, rate = 0;
			// Loops until all three values parse; InvariantCulture so "." is the decimal separator
			// whatever the machine's culture.
			p.WaitUntil(() => decimal.TryParse(Below(p, p.Find("Stop loss")), NumberStyles.Number, CultureInfo.InvariantCulture, out stopLoss)
				&& decimal.TryParse(Below(p, p.Find("Take profit")), NumberStyles.Number, CultureInfo.InvariantCulture, out takeProfit)
				&& decimal.TryParse(DecimalRate(p), NumberStyles.Number, CultureInfo.InvariantCulture, out rate), "the limits of a buy");
			// For a buy, the stop loss lies below the rate and the take profit above it.
			Assert.True(stopLoss < rate && rate < takeProfit, stopLoss + " < " + rate + " < " + takeProfit);

			p.Click("BUY");
			p.WaitFor("Approve");
			// Last takes the confirmation's caption; its value shows cents, unlike the platform's
			// "$100".
			Assert.Equal("$100.00", Below(p, StandIn.ScreenText.Last(t => t.Text == "Investment")));
			Assert.Equal("2", Below(p, StandIn.ScreenText.Last(t => t.Text == "Contract")));
			p.Click("Approve");
			// 10000 − 100.
			p.WaitUntil(() => Balance(p) == 9900m, "the investment to be taken");
		});

		// The strategy advisor's moving average gives a call or a put; taking it opens that direction's confirmation.
		[Fact]
		public void StrategyAdvisorSuggestsADirectionAndTakesIt() => TestProgram.Run(p =>
		{
			LogIn(p);
			ChooseExpiry(p, 0);
			// the advisor's icon (no text) lies under the payout box, at its left
			ScreenText payout = p.WaitFor("Potential payout / Protected amount");
			// The icon has no text, so it is clicked at a fixed offset from the payout caption.
			p.ClickAt(new Vector2(payout.Rect.x + 27, payout.Rect.y + 92));
			p.Click("Moving average");
			ScreenText advice = Await(p, () => StandIn.ScreenText.FirstOrDefault(t => (t.Text == "Call" || t.Text == "Put")
				&& p.Find("Moving average") != null && t.Rect.y == p.Find("Moving average").Rect.y), "the advice");
			p.ClickAt(advice.Rect.center);
			ScreenText title = p.WaitFor("Confirmation");
			// The advised direction must show between the dialog's title and its Approve button.
			Assert.Contains(StandIn.ScreenText, t => t.Text == advice.Text && t.Rect.y > title.Rect.y && t.Rect.y < p.Find("Approve").Rect.y);
			p.Click("Approve");
			// 10000 − 25, the smallest amount, which stays chosen.
			p.WaitUntil(() => Balance(p) == 9975m, "the position to be taken");
		});

		// The row's Sell asks a price; once it is stale the dialog offers only to reload it; the reloaded price is paid.
		[Fact]
		public void SellsAnOpenOptionAtTheQuotedPrice() => TestProgram.Run(p =>
		{
			LogIn(p);
			ChooseExpiry(p, 0);
			TakeBinary(p, "Call");
			ScreenText id = Await(p, () => Rows(p).FirstOrDefault(), "the open position");
			ClickInRow(p, id, "Sell");
			p.WaitFor("Sell now for");
			// Up to 10 s for the quote to go stale and the reload offer to appear.
			p.WaitFor("Reload price", 10f);
			p.Click("Reload price");
			string quote = p.WaitFor("Sell now for").Text;
			// Last picks the dialog's Sell button over the column caption of the same text.
			p.ClickAt(StandIn.ScreenText.Last(t => t.Text == "Sell").Rect.center);
			decimal price = decimal.Parse(quote.Substring("Sell now for ".Length), CultureInfo.InvariantCulture);
			// 9975 is the balance after TakeBinary's 25.
			p.WaitUntil(() => Balance(p) == 9975m + price, "the balance to get " + price);
			p.WaitUntil(() => !Rows(p).Any(), "the sold position to leave");
		});

		// Of a call and a put, only the losing one rolls over: to a later expiry, for 20% more.
		[Fact]
		public void RollsOverOnlyALosingOption() => TestProgram.Run(p =>
		{
			LogIn(p);
			ChooseExpiry(p, 1);
			TakeBinary(p, "Call");
			TakeBinary(p, "Put");
			// A row showing $0.00 is the losing one; exactly one of the two must show it.
			p.WaitUntil(() => Rows(p).Count() == 2 && Rows(p).Count(r => Row(p, r).Any(t => t.Text == "$0.00")) == 1, "one winning and one losing position");
			ScreenText losing = Rows(p).First(r => Row(p, r).Any(t => t.Text == "$0.00"));
			ScreenText winning = Rows(p).First(r => r != losing);
			// Kept to prove later that the rolled-over position has a different expiry.
			string expiry = Row(p, winning).First(t => Within(t, Caption(p, "Expiry date"))).Text;

			ClickInRow(p, winning, "Rollover");
			// Ten frames give a rollover dialog time to open if the winning row had one.
			p.Frames(10);
			Assert.False(p.Shows("New expiry"));
			// the rate moves: a row near its strike may change sides before the click, so the losing one is clicked again
			p.WaitUntil(() =>
			{
				losing = Rows(p).FirstOrDefault(r => Row(p, r).Any(t => t.Text == "$0.00"));
				if (losing != null)
				{
					ClickInRow(p, losing, "Rollover");
				}
				// Each try allows 1 s for the dialog before the losing row is found and clicked
				// again.
				return StandIn.RunUntil(() => p.Shows("New expiry"), 1f);
			}, "the losing position's rollover");
			// 25 plus 20% is 30.
			p.WaitFor("$30.00");
			p.Click("Approve");
			// 10000 − 25 − 25 − 5, the 20% of 25.
			p.WaitUntil(() => Balance(p) == 9945m, "the balance to pay the 20%");
			p.WaitUntil(() => Rows(p).Any(r => Row(p, r).Any(t => t.Text == "$30.00" && Within(t, Caption(p, "Investment")))
				&& Row(p, r).Any(t => Within(t, Caption(p, "Expiry date")) && t.Text != expiry)), "the position at a later expiry");
		});

		// Double up: a second position of the same amount, direction and expiry.
		[Fact]
		public void DoublesUpAnOpenOption() => TestProgram.Run(p =>
		{
			LogIn(p);
			ChooseExpiry(p, 0);
			TakeBinary(p, "Put");
			ScreenText id = Await(p, () => Rows(p).FirstOrDefault(), "the open position");
			ClickInRow(p, id, "Double up");
			p.WaitFor("Double your investment");
			p.Click("Approve");
			// 10000 − 25 − 25: the doubled position costs the same amount again.
			p.WaitUntil(() => Balance(p) == 9950m, "the second investment");
			p.WaitUntil(() => Rows(p).Count() == 2, "two positions");
			string[] expiries = Rows(p).Select(r => Row(p, r).First(t => Within(t, Caption(p, "Expiry date"))).Text).ToArray();
			Assert.Equal(expiries[0], expiries[1]);
		});

		// The graph's time frames (line: 30m by 3 minutes, 1h by 6; candles: M, H, D, H over days) and its rate label
		// moving with the streamed rate.
		[Fact]
		public void GraphShowsTimeFramesLineAndCandlesAndMovesWithTheRate() => TestProgram.Run(p =>
		{
			LogIn(p);
			ScreenText thirty = p.WaitFor("30m");
			p.WaitUntil(() => TimeStep(p) == 3, "a time axis by 3 minutes");
			p.Click("1h");
			p.WaitUntil(() => TimeStep(p) == 6, "a time axis by 6 minutes");

			string label = GraphRate(p);
			// The label carries its height too, so a move of the label alone counts as a change.
			p.WaitUntil(() => GraphRate(p) != null && GraphRate(p) != label, "the graph's rate to move from " + label);

			// the view icons (no text) follow the time frames: line, candles
			p.ClickAt(new Vector2(thirty.Rect.x + 562, thirty.Rect.center.y));
			// Candles show "D" and no "30m"; the line view shows the reverse.
			p.WaitUntil(() => StandIn.ScreenText.Any(t => t.Text == "D") && !StandIn.ScreenText.Any(t => t.Text == "30m"), "the candles' time frames");
			p.Click("H");
			p.WaitUntil(() => StandIn.ScreenText.Any(t => Regex.IsMatch(t.Text, @"^\d\d:\d\d\s+\d\d/\d\d$")), "a time axis by hours and days");
			p.ClickAt(new Vector2(thirty.Rect.x + 514, thirty.Rect.center.y));
			p.WaitUntil(() => StandIn.ScreenText.Any(t => t.Text == "30m") && !StandIn.ScreenText.Any(t => t.Text == "D"), "the line's time frames");
		});

		private static T Await<T>(TestProgram p, Func<T> get, string what) where T : class
		{
			T value = null;
			// The value found is kept, so the caller gets the non-null result the wait ended on.
			p.WaitUntil(() => (value = get()) != null, what);
			return value;
		}

		private static void LogIn(TestProgram p)
		{
			p.WaitFor("Save password");
			p.LogInAsDemo();
			p.WaitUntil(() => Balance(p) == 10000m, "the balance");
		}

		// The top menu's products, left to right: binary, long term, pairs, 60 seconds, forex.
		private static void ChooseProduct(TestProgram p, int index)
		{
			p.WaitFor("Binary option");
			// The top menu is the highest row holding "Binary option"; other "Binary option" texts
			// lie lower.
			float y = StandIn.ScreenText.Where(t => t.Text == "Binary option").Min(t => t.Rect.y);
			// index counts left to right along that row.
			p.ClickAt(StandIn.ScreenText.Where(t => t.Rect.y == y).OrderBy(t => t.Rect.x).ElementAt(index).Rect.center);
		}

		// Opens the expiry combo under "Expiry" and picks an expiry, counted from the latest.
		private static void ChooseExpiry(TestProgram p, int fromLast)
		{
			ScreenText caption = p.WaitFor("Expiry");
			ScreenText combo = Await(p, () => StandIn.ScreenText.FirstOrDefault(t => Regex.IsMatch(t.Text, @"^\d\d:\d\d$")
				&& t.Rect.y >= caption.Rect.yMax - 1 && t.Rect.y < caption.Rect.yMax + 10), "the expiry");
			p.ClickAt(combo.Rect.center);
			ScreenText[] items = null;
			p.WaitUntil(() => (items = StandIn.ScreenText.Where(t => Regex.IsMatch(t.Text, @"^\d\d:\d\d$") && t.Rect.x == caption.Rect.x && t.Rect.y > combo.Rect.y)
				.OrderBy(t => t.Rect.y).ToArray()).Length > 1, "the expiries");
			// fromLast 0 is the latest expiry.
			p.ClickAt(items[items.Length - 1 - fromLast].Rect.center);
		}

		private static void TakeBinary(TestProgram p, string direction)
		{
			decimal before = Balance(p);
			p.Click(direction);
			p.Click("Approve");
			// 25 is the smallest amount, which these tests never change.
			p.WaitUntil(() => Balance(p) == before - 25m, direction + " taken");
			// Waits for the dialog to close, so a next click can't land on it.
			p.WaitUntil(() => !p.Shows("Approve"), "the confirmation to close");
		}

		// The balance in the bottom bar, as a number (-1 while none shows).
		private static decimal Balance(TestProgram p)
		{
			string shown = p.Balance();
			decimal money;
			// Substring(1) drops the leading "$"; NumberStyles.Number accepts the thousands commas
			// of "10,000.00".
			return shown != null && decimal.TryParse(shown.Substring(1), NumberStyles.Number, CultureInfo.InvariantCulture, out money) ? money : -1;
		}

		// The open positions: their ids, under the "Position ID" caption.
		private static IEnumerable<ScreenText> Rows(TestProgram p)
		{
			ScreenText caption = p.Find("Position ID");
			return caption == null ? Enumerable.Empty<ScreenText>()
				: StandIn.ScreenText.Where(t => t.Rect.x == caption.Rect.x && t.Rect.y > caption.Rect.y && Regex.IsMatch(t.Text, @"^\d{4,}$")).ToList();
		}

		private static IEnumerable<ScreenText> Row(TestProgram p, ScreenText id)
		{
			// A row is every text on exactly the id's y.
			return StandIn.ScreenText.Where(t => t.Rect.y == id.Rect.y).ToList();
		}

		// A caption of the open positions' columns.
		private static ScreenText Caption(TestProgram p, string name)
		{
			ScreenText ids = p.Find("Position ID");
			return StandIn.ScreenText.First(t => t.Text == name && t.Rect.y == ids.Rect.y);
		}

		private static bool Within(ScreenText t, ScreenText column)
		{
			// One pixel of slack on the right edge.
			return t.Rect.x >= column.Rect.x && t.Rect.xMax <= column.Rect.xMax + 1;
		}

		// Clicks the row's button (an icon) in the column of the caption.
		private static void ClickInRow(TestProgram p, ScreenText id, string caption)
		{
			p.ClickAt(new Vector2(Caption(p, caption).Rect.center.x, id.Rect.center.y));
		}

		// The text right below a caption (a value in a grid).
		private static string Below(TestProgram p, ScreenText c)
		{
			ScreenText value = c == null ? null : StandIn.ScreenText.FirstOrDefault(t => t.Rect.x == c.Rect.x && t.Rect.y > c.Rect.y && t.Rect.y <= c.Rect.yMax + 5);
			return value != null ? value.Text : null;
		}

		// The rate on the BUY button, drawn in two parts right of its title.
		private static string DecimalRate(TestProgram p)
		{
			ScreenText buy = p.Find("BUY");
			return string.Concat(StandIn.ScreenText.Where(t => t.Rect.y >= buy.Rect.y && t.Rect.y < buy.Rect.yMax && t.Rect.x > buy.Rect.xMax).Select(t => t.Text));
		}

		// Minutes between the labels of the graph's time axis (the row of HH:mm texts under the graph).
		private static int TimeStep(TestProgram p)
		{
			// Only the axis labels are HH:mm texts 200 wide.
			ScreenText[] times = StandIn.ScreenText.Where(t => Regex.IsMatch(t.Text, @"^\d\d:\d\d$") && t.Rect.width == 200).OrderBy(t => t.Rect.x).ToArray();
			if (times.Length < 2)
			{
				return -1;
			}
			TimeSpan a = TimeSpan.Parse(times[0].Text), b = TimeSpan.Parse(times[1].Text);
			// Wraps past midnight: 23:58 to 00:01 gives −1437 + 1440 = 3.
			return (int)((b - a).TotalMinutes + 1440) % 1440;
		}

		// The graph's label of the current rate: the two-part rate in the column of the grid's rate labels, with its height.
		private static string GraphRate(TestProgram p)
		{
			// The grid's rate labels are texts with five decimals, 100 wide.
			ScreenText[] grid = StandIn.ScreenText.Where(t => Regex.IsMatch(t.Text, @"^\d+\.\d{5}$") && t.Rect.width == 100).ToArray();
			if (grid.Length == 0)
			{
				return null;
			}
			// The column reaches 40 px below the lowest grid label, so a current rate just under
			// it is still included.
			Rect column = new Rect(grid[0].Rect.x, grid.Min(t => t.Rect.y), grid[0].Rect.width, grid.Max(t => t.Rect.yMax) - grid.Min(t => t.Rect.y) + 40);
			ScreenText[] parts = StandIn.ScreenText.Where(t => t.Rect.x > column.x && t.Rect.x < column.xMax && t.Rect.y >= column.y && t.Rect.y < column.yMax
				&& t.Rect.width < column.width).ToArray();
			return parts.Length == 0 ? null : string.Concat(parts.Select(t => t.Text)) + "@" + parts[0].Rect.y;
		}
	}
}
