// Stand-in for UnityEngine (Unity's engine is not available here): the enums PrivoTia names, with Unity's numbers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's, MouseMove (2) and KeyUp (5) are missing, so those values print as numbers.
	/// </summary>
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseDrag = 3,
		KeyDown = 4,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Used = 12,
		[Obsolete("Use MouseDown instead")] mouseDown = 0,
		[Obsolete("Use MouseUp instead")] mouseUp = 1,
		[Obsolete("Use Repaint instead")] repaint = 7,
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		KeypadEnter = 271,
	}

	public enum LogType
	{
		Error = 0,
		Log = 3,
		Exception = 4,
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public enum TextClipping { Overflow = 0, Clip = 1 }

	public enum ScreenOrientation { LandscapeLeft = 3, LandscapeRight = 4 }

	public enum CursorMode { Auto = 0 }

	public enum TextureFormat { RGBA32 = 4, ATC_RGBA8 = 36 }

	public enum FocusType { Native = 0 }

	public enum DeviceType { Handheld = 1, Desktop = 3 }
}
