using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace PrivoTia.Tests
{
	public class StartTests
	{
		// The main screen is built, terms load, the login opens; a wrong password is reported by the login
		// dialog, the right one logs in and the desk shows assets and a live rate; Escape ends the program.
		[Fact]
		public void LogsInToADeskWithLiveRatesAndQuitsOnEscape() => TestProgram.Run(p =>
		{
			p.WaitFor("Today's traders' choice");
			p.WaitFor("Save password");
			p.LogIn("demo@privotia.local", "wrong1234");
			p.WaitFor("Wrong email or password");

			p.LogInAsDemo();
			p.Click("EUR/USD");
			Assert.True(p.Shows("GBP/USD"));
			// The rate is drawn in parts, so it is only read once the parts join into digits, a
			// dot and digits.
			p.WaitUntil(() => Regex.IsMatch(Rate(p), @"^\d+\.\d+$"), "a rate under Call");
			string rate = Rate(p);
			// The rate may read empty between frames, which must not count as a move.
			p.WaitUntil(() => Rate(p) != rate && Rate(p).Length > 0, "the rate to move from " + rate);

			p.Key(KeyCode.Escape);
			Assert.True(StandIn.QuitRequested);
		}, "--no-position", "0");

		// The rate shown under the Call button (drawn in parts: big and small digits).
		private static string Rate(TestProgram p)
		{
			Rect call = p.Find("Call").Rect;
			// Parts count within 40 px under the button, centred inside it, and ending no more
			// than 10 px past its right edge.
			return string.Concat(StandIn.ScreenText.Where(t => t.Rect.y >= call.yMax && t.Rect.y < call.yMax + 40 && t.Rect.center.x >= call.x && t.Rect.xMax <= call.xMax + 10)
				.Select(t => t.Text));
		}
	}
}
