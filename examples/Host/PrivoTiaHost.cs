// Does Unity's part for PrivoTia and no more: points the Unity stand-in at the data folder, builds the scene,
// runs frames. Unity's log goes to the console (the stand-in prints each line as it is logged).
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using AssemblyCSharp;
using UnityEngine;

namespace PrivoTia.Host
{
	public static class PrivoTiaHost
	{
		// The scene: one object with the resources (added first, as FindObjectOfType must find them at Start)
		// and the application, pointed at its server. The first frame starts it.
		public static PrivotiaApplication Start(string baseUrl, string dataPath = null)
		{
			StandIn.Reset();
			StandIn.DataPath = dataPath ?? Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
			GameObject scene = new GameObject("PrivoTia");
			scene.AddComponent<AppResourcesMonobehavior>();
			PrivotiaApplication app = scene.AddComponent<PrivotiaApplication>();
			app.BaseUrl = baseUrl;
			return app;
		}

		// Runs frames (about 60 a second) until the program quits (Escape, or the quit command), carrying out the
		// commands that nextCommand gives between frames (null: none now); then Unity's quit messages.
		// Each URL the program asks to open is printed once, as "open <url>".
		public static void Run(Func<string> nextCommand)
		{
			// Counts the entries of OpenedUrls already printed; after each frame only the ones
			// past it are printed.
			int opened = 0;
			while (!StandIn.QuitRequested)
			{
				string line;
				// Every waiting command is carried out before the frame, so several commands can
				// land in the same frame.
				while (nextCommand != null && (line = nextCommand()) != null)
				{
					Console.WriteLine(Command(line));
				}
				StandIn.RunFrame();
				// The list is read under its own lock, because it is locked wherever this code
				// touches it.
				lock (StandIn.OpenedUrls)
					for (; opened < StandIn.OpenedUrls.Count; opened++) Console.WriteLine("open " + StandIn.OpenedUrls[opened]);
				// 16 ms gives about 60 frames a second, plus however long the frame itself takes.
				Thread.Sleep(16);
			}
			StandIn.Quit();
		}

		// What a person does through the console, since the stand-in draws nothing:
		// screen | click <text> | clickat <x> <y> | scroll <x> <y> <delta> | type <text> | key <KeyCode> | quit.
		// Returns the answer.
		public static string Command(string line)
		{
			// Splits into at most two parts, so "click Buy now" keeps "Buy now" whole; an empty
			// line leaves parts[0] empty and ends in the help text.
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1] : string.Empty;
			switch (parts[0])
			{
				case "screen":
					return string.Join(Environment.NewLine, StandIn.ScreenText);
				case "click":
					ScreenText text = StandIn.Find(arg);
					if (text == null) return "not on screen: " + arg;
					StandIn.Click(text.Rect.center);
					return "clicked " + text;
				case "clickat":
					string[] xy = arg.Split(' ');
					float x, y;
					// Invariant culture reads "1.5" the same on every machine; a missing or
					// unreadable number breaks out to the help text.
					if (xy.Length < 2
						|| !float.TryParse(xy[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x)
						|| !float.TryParse(xy[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y)) break;
					StandIn.Click(new Vector2(x, y));
					return "clicked " + arg;
				case "scroll":
					string[] xyd = arg.Split(' ');
					float sx, sy, sd;
					if (xyd.Length < 3
						|| !float.TryParse(xyd[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out sx)
						|| !float.TryParse(xyd[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out sy)
						|| !float.TryParse(xyd[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out sd)) break;
					StandIn.Scroll(new Vector2(sx, sy), sd);
					return "scrolled " + arg;
				case "type":
					StandIn.Type(arg);
					return "typed " + arg;
				case "key":
					KeyCode code;
					// Enum.TryParse also accepts any number, such as "999", so IsDefined turns
					// away numbers that are no KeyCode; names match in any case.
					if (!Enum.TryParse(arg, true, out code) || !Enum.IsDefined(typeof(KeyCode), code)) break;
					StandIn.Key(code);
					return "key " + arg;
				case "quit":
					Application.Quit();
					return "quit";
			}
			return "commands: screen | click <text> | clickat <x> <y> | scroll <x> <y> <delta> | type <text> | key <KeyCode> | quit";
		}
	}
}
