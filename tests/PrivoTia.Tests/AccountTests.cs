using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace PrivoTia.Tests
{
	public class AccountTests
	{
		// Logged out, Call on the desk and the Expired positions tab open the login (the bottom button is in
		// StartTests); the login checks its empty fields before it asks the server.
		[Fact]
		public void CallAndTheExpiredTabAskAGuestToLogIn() => TestProgram.Run(p =>
		{
			p.LogInAsDemo();
			LogOut(p);

			p.Click("Call");
			p.WaitFor("Save password");
			// Return with both fields empty must be refused by the login itself, before any
			// request reaches the server.
			p.Key(KeyCode.Return);
			p.WaitFor("Some fields are missing");
			p.LogInAsDemo();
			p.WaitFor("$10,000.00"); // the same customer again: the balance is subscribed anew
			LogOut(p);

			p.Click("Expired positions");
			p.WaitFor("Save password");
		}, "--no-position", "0");

		// The account number as the login (a setting): the field takes only a number, and the number logs in.
		[Fact]
		public void LogsInByAccountNumberWhenTheSettingAsks() => TestProgram.Run(p =>
		{
			// The field is found by its placeholder; once typed into, it shows the typed text
			// instead.
			p.Fill("Account number", "demo@privotia.local");
			p.Key(KeyCode.Return);
			p.WaitFor("Invalid account number");
			// The field is found by the rejected text it still shows.
			p.Fill("demo@privotia.local", "100");
			p.Fill("Password", "demo1234");
			p.Key(KeyCode.Return);
			p.WaitFor("Demo Trader");
		}, "--download-setting", "loginByCustomerId=true");

		// Exit in the side menu logs out, on the server too: the guest's bottom bar, the desk again, and My account
		// no longer opens.
		[Fact]
		public void ExitLogsOutToTheGuestDesk() => TestProgram.Run(p =>
		{
			p.LogInAsDemo();
			// Kept before logging out, so that the ended session can be asked about afterwards.
			string session = p.App.Model.Connection.SessionID;
			p.Click("My account");
			p.WaitFor("Personal details");
			LogOut(p);
			Assert.True(p.Shows("Call"));
			Assert.False(p.Shows("Demo Trader"));
			p.Click("My account");
			// Absence can't be waited for, so ten frames give My account the time it would need to
			// open.
			p.Frames(10);
			Assert.False(p.Shows("Personal details"));
			using (HttpClient client = TestProgram.Client())
			{
				// The old session's data reads sessionLost only if the logout reached the server.
				string data = client.GetStringAsync(p.Server.BaseUrl + "/PlatformAjax/getJsonFile/CustomerData/" + session + "/CustomerData.json").Result;
				Assert.Contains("sessionLost", data);
			}
		});

		// A new account from the login's link, with the terms (their text opens them in the browser, the box accepts
		// them) and the captcha (a wrong code is reported); the new account is logged in at once and can log in again.
		[Fact]
		public void OpensAnAccountWithTheCaptchaAndLogsInWithIt() => TestProgram.Run(p =>
		{
			p.Click("Open an account");
			p.Fill("First name", "Ana");
			p.Fill("Last name", "Lopez");
			p.Fill("Email", "ana@example.com");
			Pick(p, "Day", "3");
			Pick(p, "Month", "March");
			Pick(p, "Year", "1990");
			p.Fill("Password", "secret12");
			p.Fill("Repeat the password", "secret12");
			p.Fill("Country", "United K");
			Pick(p, "United K", "United Kingdom");
			Pick(p, "Currency", "EUR");
			p.Fill("Area", "20");
			p.Fill("Number", "5550123");
			p.Click("I accept the terms and conditions");
			// Clicking the label's text opens the terms; ticking the box is a separate click left
			// of it.
			Assert.Contains(StandIn.OpenedUrls, u => u.Contains("/content/terms.html"));
			Tick(p, "I accept the terms and conditions");
			// A wrong code first, so that the mismatch message is seen before the right one is
			// sent.
			p.Fill("Code from the picture", "12345");
			p.Click("Approve");
			p.WaitFor("The code does not match the picture");

			// The code field is found by the wrong code it still shows.
			p.Fill("12345", CaptchaCode(p));
			p.Click("Approve");
			p.WaitFor("Ana Lopez");
			// Still fading popups would take the Exit click.
			Settle(p);
			LogOut(p);
			p.LogInAs("ana@example.com", "secret12", "Ana Lopez");
		});

		// The forgotten password: email and captcha (a wrong code is reported, the picture is renewed); the server
		// mails a link that sets a new password, which then logs in.
		[Fact]
		public void ResetsAForgottenPasswordThroughTheMailedLink() => TestProgram.Run(p =>
		{
			p.Click("Forgot your password?");
			p.Fill("Email", "demo@privotia.local");
			p.Fill("Code from the picture", "12345");
			p.Click("Send");
			p.WaitFor("The code does not match the picture");
			p.Type(CaptchaCode(p));
			p.Click("Send");
			p.WaitFor("We sent you an email to reset your password");
			p.Click("OK");

			// Exactly one reset mail must be in the server's output; none or two fails Single.
			string link = p.Server.Output.Select(l => Regex.Match(l, @"^mail to demo@privotia\.local: reset your password at (\S+)$"))
				.Single(m => m.Success).Groups[1].Value;
			string token = Regex.Match(link, "token=([0-9a-f]+)").Groups[1].Value;
			using (HttpClient browser = new HttpClient())
			{
				// This is a separate client without the program's session, as a browser following
				// the mail would be.
				Assert.Contains("successfulOperation", TestProgram.Post(browser, new Uri(link).GetLeftPart(UriPartial.Path), "token", token, "password", "fresh123"));
			}
			p.LogInAs("demo@privotia.local", "fresh123", "Demo Trader");
		});

		// My account, Change password: a wrong current password is reported; after the change the old password
		// no longer logs in and the new one does.
		[Fact]
		public void ChangesThePasswordAndTheOldOneStopsWorking() => TestProgram.Run(p =>
		{
			p.LogInAsDemo();
			p.Click("My account");
			p.Click("Change password");
			p.WaitFor("New password");
			// The last "Password" text is taken as the current password's field.
			p.Fill(StandIn.ScreenText.Last(t => t.Text == "Password"), "wrong123");
			p.Fill("New password", "newpass1");
			p.Fill("Repeat password", "newpass1");
			p.Click("Approve");
			p.WaitFor("The current password is wrong");
			// Filled password fields show stars, so the first drawn "********" is taken as the
			// current password.
			p.Fill(StandIn.ScreenText.First(t => t.Text == "********"), "demo1234");
			p.Click("Approve");
			p.WaitFor("Done");

			LogOut(p);
			// This is LogIn, not LogInAs, because this login is expected to fail.
			p.LogIn("demo@privotia.local", "demo1234");
			p.WaitFor("Wrong email or password");
			p.LogInAs("demo@privotia.local", "newpass1", "Demo Trader");
		});

		// My account shows the personal details; Edit, a wrong email is refused by the server, a good one is kept
		// (the form locks again) and logs in.
		[Fact]
		public void ShowsAndEditsThePersonalDetails() => TestProgram.Run(p =>
		{
			p.LogInAsDemo();
			p.Click("My account");
			p.WaitFor("demo@privotia.local");
			Assert.True(new[] { "Demo", "Trader", "USD", "United States", "5550100" }.All(p.Shows));

			p.Click("Edit");
			// The email field is found by the address it shows.
			p.Fill("demo@privotia.local", "demo@");
			p.Click("Update");
			p.WaitFor("Invalid email address");
			p.Click("OK");
			// The notice takes the clicks while it shows, so the next Fill waits for it.
			p.WaitUntil(() => !p.Shows("Invalid email address"), "the notice to close");
			p.Fill("demo@", "trader@privotia.local");
			p.Fill("5550100", "5550199");
			p.Click("Update");
			// Update disappearing means the form has locked; the server may not have answered yet.
			p.WaitUntil(() => !p.Shows("Update"), "the form to lock");
			Assert.True(p.Shows("trader@privotia.local"));
			// Update hides at once, before the answer; logging out before it comes would end the session under it
			using (HttpClient client = TestProgram.Client())
			{
				// The login is retried until the server accepts the new email; this client's
				// session then reads the phone.
				p.WaitUntil(() => TestProgram.Post(client, p.Server.BaseUrl + "/PlatformAjax/login", "email", "trader@privotia.local", "password", "demo1234").Contains("loggedIn"), "the server to have the new email");
				Assert.Contains("\"Phone\":\"5550199\"", client.GetStringAsync(p.Server.BaseUrl + "/PlatformAjax/getJsonFile/CustomerData/-/CustomerData.json").Result);
			}

			LogOut(p);
			p.LogInAs("trader@privotia.local", "demo1234", "Demo Trader");
		});

		// A customer whose registration is unfinished is reminded at each login; Not now closes the reminder,
		// Continue opens the registration at the step the server keeps.
		[Fact]
		public void RemindsOfAnUnfinishedRegistrationAtLogin() => TestProgram.Run(p =>
		{
			// --regulation-phase 2 leaves the demo customer's registration at step 2, which the
			// reminder then reopens.
			p.LogIn("demo@privotia.local", "demo1234");
			p.WaitFor("Please finish the registration process");
			p.Click("Not now");
			p.WaitUntil(() => !p.Shows("Please finish the registration process"), "the reminder to close");
			LogOut(p);

			p.LogIn("demo@privotia.local", "demo1234");
			p.WaitFor("Please finish the registration process");
			p.Click("Continue");
			p.WaitFor("Step 2");
		}, "--regulation-phase", "2");

		// The registration from step 1 (the questionnaire; missing fields are reported) through step 2 (the
		// survey) to step 3 (two documents chosen in the file dialog and uploaded); the server then reports it complete.
		[Fact]
		public void RegistersInThreeStepsWithTwoDocuments() => TestProgram.Run(p =>
		{
			// The folder is unique per run; the file dialog lists the current directory, which is
			// process-wide and is restored in finally.
			string docs = Path.Combine(Path.GetTempPath(), "privotia-docs-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(docs);
			File.WriteAllBytes(Path.Combine(docs, "passport.png"), new byte[] { 137, 80, 78, 71 });
			File.WriteAllBytes(Path.Combine(docs, "bill.pdf"), new byte[] { 37, 80, 68, 70 });
			string cwd = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(docs);
			try
			{
				p.LogIn("demo@privotia.local", "demo1234");
				p.Click("Continue");
				p.WaitFor("Step 1");
				// The reminder also has a Continue, so it must be gone before Continue is clicked
				// for step 1.
				p.WaitUntil(() => !p.Shows("Please finish the registration process"), "the reminder to close");
				p.Click("Continue");
				// Continue with the questionnaire empty must report the missing fields.
				p.WaitFor("Some fields are missing");
				Pick(p, "Day", "3");
				Pick(p, "Month", "March");
				Pick(p, "Year", "1990");
				p.Fill("Nationality", "Brit");
				// Typing filters the nationality list; the combo is then found by the typed text.
				Pick(p, "Brit", "British");
				p.Fill("Address", "1 High Street");
				p.Fill("City", "London");
				p.Fill("Zip code", "12345");
				Pick(p, "Employment status", "Retired");
				Pick(p, "Source of funds", "Savings");
				p.Click("Continue");

				p.WaitFor("Step 2");
				Tick(p, "Less than a year");
				Tick(p, "Under 20,000");
				Rect list = p.Find("Your trading experience").Rect;
				// The survey list is scrolled down two frames at a time until its Continue comes
				// into view.
				p.WaitUntil(() =>
				{
					StandIn.Scroll(list.center, -1f);
					p.Frames(2);
					return p.Shows("Continue");
				}, "Continue at the end of the survey");
				p.Click("Continue");

				p.WaitFor("Step 3");
				// Two Browse buttons show again once an upload has finished.
				Func<int> browse = () => StandIn.ScreenText.Count(t => t.Text == "Browse");
				p.Click("Browse");
				p.Click("passport.png");
				p.Click("Select");
				p.WaitUntil(() => p.Shows("passport.png") && browse() == 2, "the first upload (its Browse shows again)");
				// The lowest Browse belongs to the second document.
				StandIn.Click(StandIn.ScreenText.Last(t => t.Text == "Browse").Rect.center);
				p.Click("bill.pdf");
				p.Click("Select");
				p.WaitUntil(() => p.Shows("bill.pdf") && browse() == 2, "the second upload");
				p.Click("Continue");
				p.WaitFor("Your registration is complete");
			}
			finally
			{
				Directory.SetCurrentDirectory(cwd);
				Directory.Delete(docs, true);
			}
		}, "--regulation-phase", "1");

		// Exit in the side menu, until the guest's bottom bar shows and no popup is left.
		private static void LogOut(TestProgram p)
		{
			p.Click("Exit");
			p.WaitFor("Guest");
			Settle(p);
		}

		// Until the login and the reminder are no longer drawn: while they fade out they still take the clicks.
		private static void Settle(TestProgram p)
		{
			// Below 5% opacity a popup is counted as gone.
			Func<AssemblyCSharp.GUIComponent, bool> gone = c => !c.InheritedVisible || c.Alpha < 0.05f;
			p.WaitUntil(() => gone(p.App.MainScreen.LoginDialog) && gone(p.App.MainScreen.RegulationDialog), "the popups to close");
		}

		// Opens the combo box that shows field, scrolls its list down to item and picks it.
		private static void Pick(TestProgram p, string field, string item)
		{
			Rect combo = p.WaitFor(field).Rect;
			p.Click(field);
			// Only a match below the combo and within 150 px of its centre is taken, so the
			// combo's own text is not.
			Func<ScreenText> listed = () => StandIn.ScreenText.LastOrDefault(t => t.Text == item && t.Rect.y > combo.y && Math.Abs(t.Rect.center.x - combo.center.x) < 150);
			int frame = 0;
			p.WaitUntil(() =>
			{
				if (listed() != null) return true;
				// Scrolls every third try over the list just under the combo, leaving frames for
				// it to redraw.
				if (frame++ % 3 == 0) StandIn.Scroll(new Vector2(combo.center.x, combo.yMax + 60), -1f);
				return false;
			}, item + " in the list of " + field);
			StandIn.Click(listed().Rect.center);
			// The list has closed when no such item is drawn below the combo.
			p.WaitUntil(() => listed() == null, "the list of " + field + " to close");
		}

		// Clicks the box drawn left of a label (a check box or a radio button).
		private static void Tick(TestProgram p, string label)
		{
			Rect r = p.WaitFor(label).Rect;
			// The box sits 27 px left of the label's left edge and 20 px below its top.
			p.ClickAt(new Vector2(r.x - 27, r.y + 20));
		}

		// The code of the captcha for the program's session, from the X-Captcha-Code header of the server's picture:
		// fetched once the program has fetched the picture it shows (a second later), so the server keeps this code.
		private static string CaptchaCode(TestProgram p)
		{
			Stopwatch shown = Stopwatch.StartNew();
			p.WaitUntil(() => shown.ElapsedMilliseconds > 1000, "the program's picture");
			using (HttpClient client = TestProgram.Client())
			{
				string url = p.Server.BaseUrl + "/PlatformAjax/captcha/" + p.App.Model.Connection.SessionID + "/" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ".png";
				return client.GetAsync(url).Result.Headers.GetValues("X-Captcha-Code").Single();
			}
		}
	}
}
