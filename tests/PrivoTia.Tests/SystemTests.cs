using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace PrivoTia.Tests
{
	// System jobs (the start and the quit are in StartTests).
	public class SystemTests
	{
		// The server goes away and the retry dialog opens; Reload while it is still away only brings the dialog back;
		// once it is back, Reload reconnects and the user logs in.
		[Fact]
		public void ReloadReconnectsOnceTheServerIsBack() => TestProgram.Run(p =>
		{
			p.WaitFor("Save password");
			p.Server.Stop();
			p.WaitFor("Network error");
			Assert.True(p.Shows("Please check your internet connection"));
			p.Click("Reload");
			// Reload closes the dialog; with the server still away, it opens again.
			p.WaitUntil(() => !p.Shows("Network error"), "the retry dialog to close");
			p.WaitFor("Network error");

			p.Server.Restart();
			// This Reload is the one that comes after the restart.
			p.Click("Reload");
			p.LogInAsDemo();
			Assert.False(p.Shows("Network error"));
		}, "--download-setting", "AssetRetryTime=1", "--binary-length", "10");

		// A server that requires a newer version (MinVersion) gets the forced dialog: no Close and no login behind it;
		// Update opens the new version's page and quits. One that only offers it (DialogVersion) gets the prompt; closing
		// it goes on to the login.
		[Fact]
		public void ANewerVersionIsForcedOrOffered()
		{
			TestProgram.Run(p =>
			{
				p.WaitFor("A new version is required. Please update to continue.");
				Assert.False(p.Shows("Close"));
				Assert.False(p.Shows("Save password"));
				// Update shows twice; the button is the one drawn last.
				ClickLast(p, "Update");
				Assert.Contains("http://127.0.0.1/privotia/download", StandIn.OpenedUrls);
				Assert.True(StandIn.QuitRequested);
			}, "--download-setting", "MinVersion=9.9.9", "--download-setting", "NewVersionUrl=http://127.0.0.1/privotia/download");

			TestProgram.Run(p =>
			{
				p.WaitFor("A new version is available. Update now?");
				Assert.False(p.Shows("Save password"));
				p.Click("Close");
				p.WaitUntil(() => !p.Shows("A new version"), "the prompt to close");
				p.WaitFor("Save password");
				p.LogInAsDemo();
			}, "--download-setting", "DialogVersion=1.0.0");
		}

		// A logged-in user idle for the time the code keeps (10 min, skipped ahead; a click starts it again) is asked to
		// stay online; approving keeps the session alive on the server, which drops it only its timeout after the approval.
		[Fact]
		public void StayingOnlineKeepsTheSessionOnTheServer() => TestProgram.Run(p =>
		{
			p.LogIn("demo@privotia.local", "demo1234");
			p.WaitFor("Demo Trader");
			Stopwatch loggedIn = Stopwatch.StartNew();
			// The click between the two 400 s jumps restarts the idle time, so 800 s in all stays
			// under the 600 s limit.
			StandIn.TimeOffset += 400;
			p.Click("Balance");
			StandIn.TimeOffset += 400;
			p.Frames(5);
			Assert.False(p.Shows("Stay online"));

			// The 3 s wait keeps a drop counted from the login (6 s) apart from one counted from
			// the approval.
			p.WaitUntil(() => loggedIn.Elapsed.TotalSeconds > 3, "3 s after the login");
			// 201 s plus the earlier 400 s makes 601 s since the click, just past the limit.
			StandIn.TimeOffset += 201;
			p.WaitFor("Stay online");
			p.Click("OK");
			Stopwatch kept = Stopwatch.StartNew();
			p.WaitUntil(() => !p.Shows("Stay online"), "the notice to close");
			p.WaitUntil(() => p.Server.Output.Contains("session of customer 100 dropped after 6 s idle"), "the server to drop the session", 15);
			// The drop must come about 6 s after the approval; 5.5 allows for timing slack.
			Assert.True(kept.Elapsed.TotalSeconds > 5.5, "dropped " + kept.Elapsed.TotalSeconds + " s after staying online");
		}, "--session-timeout", "6");

		// The server drops an idle session (timeout 3 s); at its next look at the customer's data the program tells the
		// user and is logged out; logging in again works.
		[Fact]
		public void ADroppedSessionIsReportedAndTheUserLogsInAgain() => TestProgram.Run(p =>
		{
			p.LogInAsDemo();
			p.WaitFor("Your session has ended. Please log in again.", 20);
			Assert.True(p.Shows("Guest"));
			p.Click("OK");
			p.WaitUntil(() => !p.Shows("Your session has ended"), "the notice to close");
			p.LogInAsDemo();
		}, "--session-timeout", "3");

		// The stand-in's certificate is self-made; where the settings don't skip the SSL check, adding a card (sent
		// with the certificate checked) opens the SSL check notice, and no card is added nor deposit made.
		[Fact]
		public void AddingACardChecksTheCertificateUnlessTheSettingsSkipIt() => TestProgram.Run(p =>
		{
			MoneyTests.FillNewCard(p, "4012888888881881");
			p.Click("Approve");
			p.WaitFor("The secure connection to the server could not be verified.");
			// The balance must be unchanged.
			Assert.True(p.Shows("$10,000.00"));
			Assert.False(p.Shows("Your deposit was approved"));
		}, "--download-setting", "SkipSSLCheck=false");

		// The general notice opens where the code opens one (here: staying online after the server dropped the session)
		// with its caption and text, and closes with the X in its caption.
		[Fact]
		public void ANoticeOpensWithItsCaptionAndClosesWithItsX() => TestProgram.Run(p =>
		{
			p.LogInAsDemo();
			p.WaitUntil(() => p.Server.Output.Any(l => l.StartsWith("session of customer 100 dropped")), "the server to drop the session");
			// Jumps more than 10 min idle after the drop, so the stay-online OK reaches a dropped
			// session.
			StandIn.TimeOffset += 601;
			p.Click("OK");
			p.WaitFor("Your session has ended. Please log in again.");
			Assert.True(p.Shows("Error"));
			Assert.True(p.Shows("Guest"));
			// The X shows no text, so it is clicked where it is drawn.
			StandIn.Click(DrawnAt(p, p.App.MainScreen.NotificationDialog.Caption.CloseButton).center);
			p.WaitUntil(() => !p.Shows("Your session has ended"), "the notice to close");
		}, "--session-timeout", "2");

		// The flag at the top right drops down the languages the server offers (en, es); choosing the current one
		// changes nothing, choosing Spanish reloads the terms and the screen's text is Spanish.
		[Fact]
		public void ChoosingSpanishFromTheFlagsChangesTheScreensText() => TestProgram.Run(p =>
		{
			p.LogInAsDemo();
			// Index 0 is the current language, so the screen must stay in English.
			ChooseLanguage(p, 0);
			p.Frames(10);
			Assert.True(p.Shows("Binary option"));

			ChooseLanguage(p, 1);
			p.WaitFor("Opción binaria");
			Assert.True(p.Shows("Mi cuenta"));
			Assert.False(p.Shows("Binary option"));
		});

		// Five taps on the version label within the 7 s the code allows send the logs to the server, which keeps and
		// prints them, and write them to a file that is opened; taps spread over more than 7 s send nothing.
		[Fact]
		public void FiveTapsOnTheVersionSendTheLogsToTheServer() => TestProgram.Run(p =>
		{
			p.WaitFor("Save password");
			for (int i = 0; i < 4; i++)
			{
				p.Click("ver 1.0.0");
			}
			// 8 s is past the 7 s window, so the fifth tap sends nothing.
			StandIn.TimeOffset += 8;
			p.Frames(2);
			p.Click("ver 1.0.0");
			Assert.Empty(StandIn.OpenedUrls);

			// With the tap just before, these four make five within 7 s.
			for (int i = 0; i < 4; i++)
			{
				p.Click("ver 1.0.0");
			}
			p.WaitUntil(() => p.Server.Output.Any(l => l.StartsWith("logger: ")), "the server to get the logs");
			Assert.Contains("Download Version: 1.0.0", p.Server.Output.First(l => l.StartsWith("logger: ")));
			string file = Assert.Single(StandIn.OpenedUrls);
			Assert.EndsWith("DownloadLogFile.txt", file);
			Assert.Contains("initialized", File.ReadAllText(file));
		});

		// Clicks the last text drawn that is text (a dialog's button below its caption of the same text).
		private static void ClickLast(TestProgram p, string text)
		{
			p.WaitFor(text);
			p.ClickAt(StandIn.ScreenText.Last(t => t.Text == text).Rect.center);
		}

		// Clicks the flag, then the index-th flag of the list it drops down (the flags show no text: their places are read
		// from where the language selection is drawn, each item as high as the flag).
		private static void ChooseLanguage(TestProgram p, int index)
		{
			Rect flag = DrawnAt(p, p.App.MainScreen.LanguageSelection);
			StandIn.Click(flag.center);
			p.Frames(5);
			StandIn.Click(flag.center + new Vector2(0, flag.height * index));
			p.Frames(5);
		}

		// Where a part that shows no text (an image, a flag) is drawn: noted from the next frame on, once asked for.
		private static Rect DrawnAt(TestProgram p, AssemblyCSharp.GUIComponent part)
		{
			// Only asks for the place. The value read two frames later is the one used.
			Rect unused = part.ScreenPosition;
			p.Frames(2);
			return part.ScreenPosition;
		}
	}
}
