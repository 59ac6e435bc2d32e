// Stand-in for UnityEngine (Unity's engine is not available here): Input, Screen, Time and Cursor, fed by the player loop.
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Input
	{
		internal static Vector2 sMouse;      // screen pixels, origin at the top left
		internal static bool sButton;
		internal static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
		internal static float sScroll;

		// Applies the input queued for this frame, in order.
		internal static void BeginFrame(List<Event> events)
		{
			sKeys.Clear();
			sScroll = 0f;
			foreach (Event e in events)
			{
				switch (e.type)
				{
					case EventType.MouseDown: sMouse = e.mScreen; sButton = true; break;
					case EventType.MouseUp: sMouse = e.mScreen; sButton = false; break;
					case EventType.ScrollWheel: sMouse = e.mScreen; sScroll += e.mScroll; break;
					case EventType.KeyDown: e.mScreen = sMouse; sKeys.Add(e.keyCode); break;
				}
			}
		}

		internal static void Reset()
		{
			sMouse = Vector2.zero;
			sButton = false;
			sKeys.Clear();
			sScroll = 0f;
		}

		// Screen pixels with the origin at the bottom left.
		public static Vector3 mousePosition { get { return new Vector3(sMouse.x, Screen.height - sMouse.y, 0f); } }

		/// <summary>
		/// Only the left button (0) is tracked, while Unity also reports the right (1) and middle
		/// (2) buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && sButton; }

		public static bool GetKeyDown(KeyCode key) { return sKeys.Contains(key); }

		/// <summary>
		/// Every other axis reads 0 here, while Unity reads it from the project's input settings.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? sScroll : 0f; }

		/// <summary>
		/// There are never any touches here, as on a desktop without a touchscreen.
		/// </summary>
		public static int touchCount { get { return 0; } }

		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public static class Screen
	{
		private static int sWidth = 1920, sHeight = 1080;
		private static bool sFullScreen;

		public static int width { get { return sWidth; } }
		public static int height { get { return sHeight; } }
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get { return sFullScreen; } }
		public static Resolution currentResolution { get { return new Resolution { refreshRate = 60 }; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			sWidth = width;
			sHeight = height;
			sFullScreen = fullscreen;
		}

		internal static void Reset() { SetResolution(1920, 1080, false); }
	}

	public static class Time
	{
		private static readonly Stopwatch sClock = Stopwatch.StartNew();
		private static float sFrameTime, sDelta;
		private static bool sRunning;

		public static float realtimeSinceStartup { get { return (float)sClock.Elapsed.TotalSeconds + StandIn.TimeOffset; } }
		public static float time { get { return sRunning ? sFrameTime : realtimeSinceStartup; } }
		public static float deltaTime { get { return sDelta; } }

		internal static void NextFrame()
		{
			float now = realtimeSinceStartup;
			sDelta = sRunning ? now - sFrameTime : 0f;
			sFrameTime = now;
			sRunning = true;
		}

		internal static void Reset() { sRunning = false; sDelta = 0f; }
	}

	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}
}
