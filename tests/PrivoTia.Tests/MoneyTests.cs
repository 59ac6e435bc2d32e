using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

namespace PrivoTia.Tests
{
	// Deposit, cards, withdrawal, banking history, receipt, balance.
	public class MoneyTests
	{
		// My account has the deposit list; the bottom bar's Deposit opens it too. An amount under the minimum is
		// refused beside the field; a right one is approved and the balance grows.
		[Fact]
		public void DepositsWithTheSavedCardAndTheBalanceGrows() => TestProgram.Run(p =>
		{
			LogIn(p);
			p.Click("My account");
			p.Click("Deposit funds");
			p.WaitFor("Credit card");
			// Back to the desk, so that the bottom bar's Deposit opens the list the second time.
			p.Click("Trade");

			p.Click("Deposit");
			OpenCardForm(p);
			ChooseCard(p, "xxxx-xxxx-1111");
			FillRightOf(p, p.WaitFor("CVV"), 1.37f, "123");
			// 20 is below the minimum, so the deposit is refused beside the field.
			FillRightOf(p, p.WaitFor("Deposit amount"), 1.37f, "20");
			// The topmost "Deposit" is the form's button; the bottom bar's one is lower down.
			p.ClickAt(Nth(p, "Deposit", 0).Rect.center);
			p.WaitFor("The amount is below the minimum");

			FillRightOf(p, p.WaitFor("Deposit amount"), 1.37f, "100");
			p.ClickAt(Nth(p, "Deposit", 0).Rect.center);
			p.WaitFor("Your deposit was approved");
			p.WaitFor("$10,100.00");
		});

		// A new card through the form under the card list: a card number that fails its check is marked on the
		// field; a good one adds the card, makes the deposit and joins the card list.
		[Fact]
		public void AddsACardAndDepositsWithIt() => TestProgram.Run(p =>
		{
			// This number fails the card-number check, so the field is marked.
			ScreenText number = FillNewCard(p, "4111111111111112");
			p.Click("Approve");
			p.WaitFor("Please enter a valid card number");
			// The notification takes the clicks until it has gone.
			Dismiss(p);

			// The field is found from the caption kept by FillNewCard.
			FillRightOf(p, number, 1.7f, "4012888888881881");
			p.Click("Approve");
			p.WaitFor("Your deposit was approved");
			// 10,000 + 150.
			p.WaitFor("$10,150.00");
			Dismiss(p);
			// Scrolls back up to the saved card's row, so that the card combo above it can be
			// opened.
			ScrollTo(p, "Delete", 5f);
			OpenCardList(p);
			p.WaitFor("xxxx-xxxx-1881");
			Assert.True(p.Shows("xxxx-xxxx-1111"));
		});

		// The chosen card is deleted on the server and leaves the card list.
		[Fact]
		public void DeletesTheSavedCardAndTheCardListFollows() => TestProgram.Run(p =>
		{
			LogIn(p);
			p.Click("Deposit");
			OpenCardForm(p);
			ChooseCard(p, "xxxx-xxxx-1111");
			p.ClickAt(IconLeftOf(p.WaitFor("Delete")));
			p.WaitFor("The card was deleted");
			Dismiss(p);

			// the combo still reads the deleted card and lists only what matches its text: cleared, it lists all
			ScreenText chosen = p.WaitFor("xxxx-xxxx-1111");
			p.ClickAt(chosen.Rect.center);
			// One backspace per character of the card's text empties the combo, so it lists every
			// card.
			p.Type(new string('\b', chosen.Text.Length));
			// The deleted card must not appear within 2 s of the cleared combo listing everything.
			Assert.False(StandIn.RunUntil(() => p.Shows("xxxx-xxxx-1111"), 2f), "the deleted card is still listed");
		});

		// Where the settings give auto-login pages, the withdrawal and deposit tabs ask the server for a key and
		// have the browser open the page with it; the page takes that key once.
		[Fact]
		public void OpensTheWithdrawalAndDepositPagesWithTheServersKey() => TestProgram.Run(p =>
		{
			LogIn(p);
			p.Click("My account");
			p.Click("Withdrawal request");
			// Each tab opens exactly one page, so the count tells which tabs have opened theirs.
			p.WaitUntil(() => OpenedUrls().Count == 1, "the withdrawal page to open");
			p.Click("Deposit funds");
			p.WaitUntil(() => OpenedUrls().Count == 2, "the deposit page to open");
			// With only wire deposits configured, the credit-card form must not show.
			Assert.False(p.Shows("Credit card"));

			using (HttpClient web = new HttpClient())
			{
				foreach (string url in OpenedUrls())
				{
					Uri page = new Uri(url);
					// The setting's {0}, {1}, {2} are filled with the key, customer 100 and
					// language en.
					Assert.Matches(@"^\?key=\w+&customer=100&lang=en$", page.Query);
					// The setting's URL has no port, so its path and query are sent to the
					// server's own HTTP port.
					string local = "http://127.0.0.1:" + p.Server.HttpPort + page.PathAndQuery;
					Assert.Contains("demo@privotia.local", web.GetStringAsync(local).Result);
					// The same key fetched a second time must fail: it works only once.
					Assert.Contains("errorLoginFailed", web.GetStringAsync(local).Result);
				}
			}
		}, "--download-setting", "WithdrawalRedirectAutoLoginURL=http://127.0.0.1/autoLogin?key={0}&customer={1}&lang={2}",
			"--download-setting", "DepositRedirectAutoLoginURL=http://127.0.0.1/autoLogin?key={0}&customer={1}&lang={2}",
			"--mobile-setting", "funds.depositTypes=wire");

		// A withdrawal under the minimum is refused; a right one is recorded as pending and the balance follows, also
		// where the device writes numbers with a decimal comma (the server's amounts keep their point).
		[Fact]
		public void RequestsAWithdrawalAndTheBalanceFollows() => TestProgram.Run(p =>
		{
			CultureInfo was = CultureInfo.CurrentCulture;
			// The thread default is set too, so threads started by the program also write decimal
			// commas; finally undoes both.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				LogIn(p);
				p.Click("My account");
				p.Click("Withdrawal request");
				p.WaitFor("Apply");
				// The second "Withdrawal request" from the top is taken as the amount's caption.
				ScreenText amount = Nth(p, "Withdrawal request", 1);
				FillRightOf(p, amount, 1.37f, "5");
				p.Click("Apply");
				p.WaitFor("The amount is below the minimum");
				Dismiss(p);

				// The same caption is reused, and FillRightOf's backspaces first clear the old
				// amount.
				FillRightOf(p, amount, 1.37f, "250");
				p.Click("Apply");
				p.WaitFor("Your withdrawal request was received");
				// 10,000 − 250.
				p.WaitFor("$9,750.00");
				Dismiss(p);
				p.Click("Banking history");
				p.WaitFor("pending");
				Assert.True(p.Shows("$250.00"));
			}
			finally
			{
				CultureInfo.DefaultThreadCurrentCulture = null;
				CultureInfo.CurrentCulture = was;
			}
		});

		// The history pages on as it scrolls (every row once), and follows the type and the From date.
		[Fact]
		public void BankingHistoryPagesAndFiltersByTypeAndDate() => TestProgram.Run(p =>
		{
			LogIn(p);
			p.Click("Banking history");
			p.WaitUntil(() => Row("T2") && Row("T1"), "the newest rows");
			// Scrolls down until the oldest rows load; T26 must still be shown then.
			ScrollTo(p, "T31", -5f);
			Assert.True(Row("T26"));

			ScreenText type = Nth(p, "Type", 0);
			p.ClickAt(type.Rect.center);
			// Only a "Withdrawal" right of the Type caption is taken, so no other text that reads
			// Withdrawal is clicked.
			Choose(p, "Withdrawal", t => t.Rect.x > type.Rect.x);
			p.WaitUntil(() => Row("T4") && !Row("T3") && !Row("T1"), "only withdrawals");

			p.Click("From");
			p.WaitFor("Su");
			int day = DateTime.Now.Day;
			// The calendar stays open after a pick, so closes is false.
			Choose(p, day.ToString(), null, day < 15 ? 0 : -1, false);
			p.WaitUntil(() => Row("T2") && !Row("T4"), "only today's withdrawal");
		}, "--history", "30");

		// Opening a row fetches its receipt and shows it under the row.
		[Fact]
		public void ShowsATransactionsReceiptWhenItsRowIsOpened() => TestProgram.Run(p =>
		{
			LogIn(p);
			p.Click("Banking history");
			p.Click("T1");
			p.WaitFor("Transaction details");
			p.WaitFor("10000.00");
			Assert.True(p.Shows("xxxx-xxxx-1111"));
		});

		// The bottom bar's balance follows the streamer (a deposit made elsewhere shows without a click), and its
		// switch hides and shows it.
		[Fact]
		public void BalanceFollowsTheServerAndItsSwitchHidesIt() => TestProgram.Run(p =>
		{
			LogIn(p);
			using (HttpClient web = new HttpClient())
			{
				string api = "http://127.0.0.1:" + p.Server.HttpPort + "/PlatformAjax/";
				Assert.Contains("\"status\":\"true\"", TestProgram.Post(web, api + "login", "email", "demo@privotia.local", "password", "demo1234"));
				// The deposit is made through a separate session, so the program can learn of it
				// only from the streamer.
				Assert.Contains("\"status\":\"true\"", TestProgram.Post(web, api + "action/DepositeCreditCard", "fundId", "12", "CVV2/PIN", "123", "amount", "500"));
			}
			p.WaitFor("$10,500.00");

			// The switch sits three caption widths right of the Balance caption's left edge.
			Vector2 onOff = RightOf(p.WaitFor("Balance"), 3f);
			p.ClickAt(onOff);
			p.WaitUntil(() => !p.Shows("$10,500.00"), "the balance to hide");
			p.ClickAt(onOff);
			p.WaitFor("$10,500.00");
		});

		private static void LogIn(TestProgram p)
		{
			p.LogInAsDemo();
			p.WaitFor("$10,000.00");
		}

		// Logs in and fills the form for a new card under the deposit's card list (card number, a deposit of 150), up
		// to its Approve; gives the card number's caption.
		internal static ScreenText FillNewCard(TestProgram p, string cardNumber)
		{
			LogIn(p);
			p.Click("Deposit");
			OpenCardForm(p);
			p.ClickAt(IconLeftOf(p.WaitFor("Add a new credit card")));
			// The card form opens animated, so its captions are waited for until they stand still.
			Settled(p, "Card type");
			// Approve is at the bottom of the form, so the form is scrolled down before it is
			// filled.
			ScrollTo(p, "Approve", -5f);
			Settled(p, "Approve");

			p.ClickAt(RightOf(p.WaitFor("Card type"), 1.83f));
			Choose(p, "Visa");
			ScreenText number = p.WaitFor("Credit card number");
			FillRightOf(p, number, 1.7f, cardNumber);
			// The last CVV is the new card's; the first belongs to the saved card.
			FillRightOf(p, Nth(p, "CVV", -1), 1.9f, "123");
			ScreenText expiry = p.WaitFor("Expiration");
			p.ClickAt(RightOf(expiry, 1.5f));
			Choose(p, "February");
			p.ClickAt(RightOf(expiry, 2.45f));
			// Three years ahead, so the expiry date is always in the future.
			Choose(p, (DateTime.Now.Year + 3).ToString());
			FillRightOf(p, p.WaitFor("First name"), 1.83f, "Ann");
			FillRightOf(p, p.WaitFor("Last name"), 1.83f, "Lee");
			p.ClickAt(RightOf(p.WaitFor("Country"), 1.83f));
			Choose(p, "United Kingdom");
			FillRightOf(p, p.WaitFor("City"), 1.83f, "London");
			FillRightOf(p, p.WaitFor("Address"), 1.83f, "1 High Street");
			FillRightOf(p, p.WaitFor("Postal code"), 1.83f, "12345");
			FillRightOf(p, p.WaitFor("Phone number"), 1.83f, "5550123");
			// The last "Deposit amount" caption belongs to the new card's form.
			FillRightOf(p, Nth(p, "Deposit amount", -1), 1.83f, "150");
			return number;
		}

		// The text (as Nth, of those that match where) once it has stayed in place for half a second: lists open
		// animated and pop up fading in (0.3 s), taking no clicks until then.
		private static Rect Settled(TestProgram p, string text, Func<ScreenText, bool> where = null, int n = 0)
		{
			// The text must keep the same rect for 0.5 s before it counts as settled.
			return p.Steady(() => NthOrNull(text, n, where), "\"" + text + "\"", 0.5f).Rect;
		}

		// Clicks an item of a list that pops up, then waits for the list to close (a calendar stays open). In a
		// calendar, today is the first such day number under 15, the last from 15 on.
		private static void Choose(TestProgram p, string text, Func<ScreenText, bool> where = null, int n = 0, bool closes = true)
		{
			Rect item = Settled(p, text, where, n);
			p.ClickAt(item.center);
			if (closes)
			{
				// The list counts as closed when no such text is drawn at exactly the clicked
				// rect.
				p.WaitUntil(() => !StandIn.ScreenText.Any(t => t.Text == text && t.Rect.Equals(item)), "\"" + text + "\" to close");
			}
		}

		// Closes the notification (it takes the clicks until it has gone).
		private static void Dismiss(TestProgram p)
		{
			Choose(p, "OK");
		}

		private static List<string> OpenedUrls()
		{
			// A copy taken under the lock, which Reset also takes, so the list is not read while
			// it changes.
			lock (StandIn.OpenedUrls) return StandIn.OpenedUrls.ToList();
		}

		// The deposit list's credit-card item, opened.
		private static void OpenCardForm(TestProgram p)
		{
			p.Click("Credit card");
			Settled(p, "CVV");
		}

		// Opens the card combo: right of the (first) CVV caption, one row up.
		private static void OpenCardList(TestProgram p)
		{
			// The field is 1.87 caption widths right of the CVV caption and 70 px above its
			// middle.
			p.ClickAt(RightOf(Nth(p, "CVV", 0), 1.87f, -70f));
		}

		private static void ChooseCard(TestProgram p, string card)
		{
			OpenCardList(p);
			Choose(p, card);
		}

		// A banking-history row by its transaction id.
		private static bool Row(string id)
		{
			return StandIn.ScreenText.Any(t => t.Text == id);
		}

		// The n-th text (top to bottom, then left to right) that reads text; -1 the last.
		private static ScreenText Nth(TestProgram p, string text, int n)
		{
			p.WaitFor(text);
			return NthOrNull(text, n);
		}

		// The same of the texts that are also where; null while none shows.
		private static ScreenText NthOrNull(string text, int n, Func<ScreenText, bool> where = null)
		{
			List<ScreenText> all = StandIn.ScreenText.Where(t => t.Text == text && (where == null || where(t))).OrderBy(t => t.Rect.y).ThenBy(t => t.Rect.x).ToList();
			// A negative n counts from the end: three matches with n = -1 give index 2. An n at or
			// past the count throws.
			return all.Count == 0 ? null : all[n < 0 ? all.Count + n : n];
		}

		// The forms' fields show nothing until typed into: they are found from their captions, `widths` caption widths
		// right of the caption's left edge (and dy below its middle).
		private static Vector2 RightOf(ScreenText caption, float widths, float dy = 0f)
		{
			// For a caption at x = 100 with width 80, widths = 1.37 gives x = 209.6.
			return new Vector2(caption.Rect.x + caption.Rect.width * widths, caption.Rect.center.y + dy);
		}

		// The icon button left of a card button's label (the label alone takes no click).
		private static Vector2 IconLeftOf(ScreenText label)
		{
			// This is a tenth of the label's width left of its left edge and the same distance
			// below its top.
			return new Vector2(label.Rect.x - label.Rect.width / 10f, label.Rect.y + label.Rect.width / 10f);
		}

		private static void FillRightOf(TestProgram p, ScreenText caption, float widths, string value)
		{
			p.ClickAt(RightOf(caption, widths));
			// 20 backspaces first clear up to 20 characters of older text.
			p.Type(new string('\b', 20) + value);
		}

		// Scrolls the list under the mouse (delta < 0: down) until text shows.
		private static void ScrollTo(TestProgram p, string text, float delta)
		{
			p.WaitUntil(() =>
			{
				if (StandIn.ScreenText.Any(t => t.Text == text)) return true;
				// The mouse is at 800, 600 over the scrolled list; three frames let each step
				// redraw.
				StandIn.Scroll(new Vector2(800, 600), delta);
				p.Frames(3);
				return false;
			}, "\"" + text + "\" to scroll into view");
			// Five more frames let the scroll come to rest before the next click.
			p.Frames(5);
		}
	}
}
