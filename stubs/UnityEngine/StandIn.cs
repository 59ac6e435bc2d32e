// Stand-in for UnityEngine (Unity's engine is not available here): the host surface of this stand-in (not Unity API).
// A host (the example program, the tests) sets the folders, queues input, runs frames and reads the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
	// A text drawn during the last Repaint, with its rect in screen pixels (origin at the top left).
	public class ScreenText
	{
		public ScreenText(Rect rect, string text) { Rect = rect; Text = text; }
		public Rect Rect { get; private set; }
		public string Text { get; private set; }
		public override string ToString() { return Text + " " + Rect; }
	}

	public static class StandIn
	{
		// Input queued by the host: one list of events per coming frame.
		private static readonly List<List<Event>> sQueue = new List<List<Event>>();
		internal static List<ScreenText> sScreen = new List<ScreenText>();

		// Resources.Load reads here (default: <app folder>/Assets/Resources).
		public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

		// PlayerPrefs and Application.persistentDataPath live here (default: ~/.local/share/PrivoTia).
		public static string PersistentPath { get; set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PrivoTia");

		// Set by Application.Quit; the host decides to call Quit().
		public static bool QuitRequested { get; set; }

		// URLs given to Application.OpenURL, and every line logged through Debug (or by an exception in a message).
		public static List<string> OpenedUrls { get; } = new List<string>();
		public static List<string> Log { get; } = new List<string>();

		// Added to Time.time and Time.realtimeSinceStartup, so that a test can skip ahead.
		public static float TimeOffset { get; set; }

		// What was drawn during the last Repaint.
		public static IReadOnlyList<ScreenText> ScreenText { get { return sScreen; } }

		// The first text drawn that contains text, or null.
		public static ScreenText Find(string text)
		{
			foreach (ScreenText t in sScreen)
				if (t.Text.Contains(text)) return t;
			return null;
		}

		// One frame: Start for new components, Update, coroutines, then OnGUI for the queued input, Layout and Repaint.
		public static void RunFrame()
		{
			List<Event> events = new List<Event>();
			if (sQueue.Count > 0)
			{
				events = sQueue[0];
				sQueue.RemoveAt(0);
			}
			PlayerLoop.RunFrame(events);
		}

		// Runs frames (at least one, about 10 ms apart) until condition holds; false after timeoutSeconds of real time.
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (true)
			{
				RunFrame();
				if (condition()) return true;
				if (clock.Elapsed.TotalSeconds > timeoutSeconds || PlayerLoop.Ended) return false;
				Thread.Sleep(10);
			}
		}

		// OnApplicationQuit on all components; then the loop ends (RunFrame does nothing until Reset).
		public static void Quit() { PlayerLoop.Quit(); }

		// Mouse input, in screen pixels with the origin at the top left (as ScreenText rects).
		// Each call takes the frame(s) after the input already queued.
		public static void MouseDown(Vector2 at) { Queue(Mouse(EventType.MouseDown, at)); }

		public static void MouseUp(Vector2 at) { Queue(Mouse(EventType.MouseUp, at)); }

		// Down in the next free frame, up in the frame after.
		public static void Click(Vector2 at)
		{
			MouseDown(at);
			MouseUp(at);
		}

		// delta as Input.GetAxis("Mouse ScrollWheel"): positive scrolls up.
		public static void Scroll(Vector2 at, float delta)
		{
			Event e = Mouse(EventType.ScrollWheel, at);
			e.mScroll = delta;
			Queue(e);
		}

		// A KeyDown event with this key code and character.
		public static void Key(KeyCode code, char character = '\0')
		{
			Queue(new Event(EventType.KeyDown) { keyCode = code, character = character });
		}

		// One KeyDown event per character (key code None), all in one frame.
		public static void Type(string text)
		{
			Event[] events = new Event[text.Length];
			for (int i = 0; i < text.Length; i++) events[i] = new Event(EventType.KeyDown) { keyCode = KeyCode.None, character = text[i] };
			Queue(events);
		}

		// Forgets all components, coroutines, queued input, the screen and what the last program left behind.
		public static void Reset()
		{
			PlayerLoop.Reset();
			sQueue.Clear();
			sScreen = new List<ScreenText>();
			Input.Reset();
			Screen.Reset();
			Time.Reset();
			PlayerPrefs.Forget();
			GUI.ResetState();
			GUIUtility.keyboardControl = 0;
			Application.sLogCallback = null;
			QuitRequested = false;
			TimeOffset = 0f;
			lock (OpenedUrls) OpenedUrls.Clear();
			lock (Log) Log.Clear();
		}

		private static Event Mouse(EventType type, Vector2 at)
		{
			Event e = new Event(type) { clickCount = 1 };
			e.mScreen = at;
			return e;
		}

		private static void Queue(params Event[] events)
		{
			sQueue.Add(new List<Event>(events));
		}
	}
}
