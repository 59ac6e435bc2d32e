// Stand-in for UnityEngine (Unity's engine is not available here): immediate-mode GUI state, events and styles.
// Nothing is drawn; during a Repaint the text a style draws is recorded, in screen coordinates, as this stand-in's screen.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class Event
	{
		private static Event sCurrent = new Event(EventType.Layout);

		internal Vector2 mScreen; // the mouse, in screen pixels with the origin at the top left
		internal float mScroll;   // a ScrollWheel event's axis value (positive away from the user)

		internal Event(EventType type) { this.type = type; mScreen = Input.sMouse; }

		public static Event current { get { return sCurrent; } internal set { sCurrent = value; } }

		public EventType type { get; set; }
		public Vector2 mousePosition { get { return GUI.matrix.inverse.MultiplyPoint(mScreen) - GUI.Offset; } }
		public int clickCount { get; internal set; }
		public bool isKey { get { return type == EventType.KeyDown; } }
		public KeyCode keyCode { get; internal set; }
		public char character { get; internal set; }

		public void Use() { type = EventType.Used; }

		/// <summary>
		/// Gives the event's own type for every control, while Unity filters it per control, so
		/// that other controls can see a mouse event as ignored.
		/// </summary>
		public EventType GetTypeForControl(int controlID) { return type; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		private struct Clip
		{
			public Vector2 offset; // added to GUI coordinates before GUI.matrix
			public Rect rect;      // visible area, in the same space
		}

		private static readonly List<Clip> sClips = new List<Clip>();
		private static readonly GUISkin sSkin = new GUISkin();
		internal static List<ScreenText> sDrawn; // set during the stand-in's Repaint pass
		internal static int sControlId;
		internal static float sLayoutY;

		public static Color color { get; set; } = Color.white;
		public static bool changed { get; set; }
		public static GUISkin skin { get { return sSkin; } }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static Vector2 Offset { get { return sClips.Count > 0 ? sClips[sClips.Count - 1].offset : Vector2.zero; } }

		// Called by the player loop before each OnGUI call, as every OnGUI starts from a fresh GUI state.
		internal static void ResetState()
		{
			sClips.Clear();
			matrix = Matrix4x4.identity;
			color = Color.white;
			sControlId = 0;
			sLayoutY = 0f;
		}

		/// <summary>
		/// Does nothing here; in Unity the name lets GUI.FocusControl and
		/// GUI.GetNameOfFocusedControl refer to the next control.
		/// </summary>
		public static void SetNextControlName(string name) { }

		public static void BeginGroup(Rect position)
		{
			Push(position, new Vector2(position.x, position.y));
		}

		public static void EndGroup()
		{
			if (sClips.Count > 0) sClips.RemoveAt(sClips.Count - 1);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
			Push(position, new Vector2(position.x - scrollPosition.x - viewRect.x, position.y - scrollPosition.y - viewRect.y));
			return scrollPosition;
		}

		public static void EndScrollView() { EndGroup(); }

		// The window is drawn in place: its title, then its contents in a group at its rect.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			if (!string.IsNullOrEmpty(text))
				new GUIStyle { alignment = TextAnchor.UpperCenter }.Draw(clientRect, text, false, false, false, false);
			BeginGroup(clientRect);
			try { func(id); }
			finally { EndGroup(); }
			return clientRect;
		}

		private static void Push(Rect area, Vector2 offset)
		{
			Vector2 o = Offset;
			Rect r = new Rect(o.x + area.x, o.y + area.y, area.width, area.height);
			if (sClips.Count > 0)
			{
				Rect p = sClips[sClips.Count - 1].rect;
				float x0 = Math.Max(r.xMin, p.xMin), y0 = Math.Max(r.yMin, p.yMin);
				r = new Rect(x0, y0, Math.Max(0f, Math.Min(r.xMax, p.xMax) - x0), Math.Max(0f, Math.Min(r.yMax, p.yMax) - y0));
			}
			sClips.Add(new Clip { offset = o + offset, rect = r });
		}

		// Records text drawn at position (GUI coordinates) unless it lies wholly outside the current group.
		internal static void Record(Rect position, string text)
		{
			if (sDrawn == null || Event.current.type != EventType.Repaint || string.IsNullOrEmpty(text)) return;
			Vector2 o = Offset;
			Rect r = new Rect(position.x + o.x, position.y + o.y, position.width, position.height);
			if (sClips.Count > 0)
			{
				Rect c = sClips[sClips.Count - 1].rect;
				if (r.xMax <= c.xMin || r.xMin >= c.xMax || r.yMax <= c.yMin || r.yMin >= c.yMax) return;
			}
			Matrix4x4 m = matrix;
			Vector3 a = m.MultiplyPoint(new Vector3(r.xMin, r.yMin)), b = m.MultiplyPoint(new Vector3(r.xMax, r.yMin));
			Vector3 c2 = m.MultiplyPoint(new Vector3(r.xMin, r.yMax)), d = m.MultiplyPoint(new Vector3(r.xMax, r.yMax));
			float x0 = Math.Min(Math.Min(a.x, b.x), Math.Min(c2.x, d.x)), x1 = Math.Max(Math.Max(a.x, b.x), Math.Max(c2.x, d.x));
			float y0 = Math.Min(Math.Min(a.y, b.y), Math.Min(c2.y, d.y)), y1 = Math.Max(Math.Max(a.y, b.y), Math.Max(c2.y, d.y));
			sDrawn.Add(new ScreenText(new Rect(x0, y0, x1 - x0, y1 - y0), text));
		}
	}

	public static class GUIUtility
	{
		public static int keyboardControl { get; set; }

		public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
		{
			return GUI.matrix.MultiplyPoint(guiPoint + GUI.Offset);
		}

		public static int GetControlID(FocusType focus, Rect position)
		{
			// Ids count up from 1 after each ResetState, whatever the focus type or rect; Unity
			// also uses the focus type to decide which controls can take keyboard focus.
			return ++GUI.sControlId;
		}

		// Turns what is drawn next by angle degrees (clockwise on screen) around pivot (GUI coordinates).
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Vector2 s = GUIToScreenPoint(pivot);
			Vector3 one = new Vector3(1f, 1f, 1f);
			GUI.matrix = Matrix4x4.TRS(new Vector3(s.x, s.y), Quaternion.identity, one)
				* Matrix4x4.TRS(new Vector3(0f, 0f), Quaternion.AngleAxis(angle, Vector3.forward), one)
				* Matrix4x4.TRS(new Vector3(-s.x, -s.y), Quaternion.identity, one)
				* GUI.matrix;
		}
	}

	public static class GUILayoutUtility
	{
		// Rects are stacked top to bottom from the top of the current OnGUI call.
		public static Rect GetRect(GUIContent content, GUIStyle style)
		{
			Vector2 size = style.CalcSize(content);
			Rect r = new Rect(0f, GUI.sLayoutY, size.x, size.y);
			GUI.sLayoutY += size.y;
			return r;
		}
	}

	public class GUIContent
	{
		public GUIContent() { text = string.Empty; }
		public GUIContent(string text) { this.text = text; }
		public string text { get; set; }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
	}

	public class GUISettings
	{
		public Color cursorColor { get; set; } = Color.white;
	}

	public class GUISkin : Object
	{
		private readonly GUISettings mSettings = new GUISettings();
		public GUISettings settings { get { return mSettings; } }
	}

	public class TextEditor { }

	public class GUIStyle
	{
		private static readonly Regex sTags = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>");

		public GUIStyle()
		{
			normal = new GUIStyleState();
			active = new GUIStyleState();
			border = new RectOffset();
			padding = new RectOffset();
		}

		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			active = new GUIStyleState { textColor = other.active.textColor, background = other.active.background };
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			alignment = other.alignment;
			clipping = other.clipping;
			font = other.font;
			fontSize = other.fontSize;
			richText = other.richText;
			wordWrap = other.wordWrap;
		}

		// A style named in the skin; this stand-in's skin has no named styles, so a plain style.
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }

		public GUIStyleState normal { get; set; }
		public GUIStyleState active { get; set; }
		public TextAnchor alignment { get; set; }
		public RectOffset border { get; set; }
		public RectOffset padding { get; set; }
		public TextClipping clipping { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public bool richText { get; set; }
		public bool wordWrap { get; set; }

		private float Size { get { return fontSize > 0 ? fontSize : 16; } }
		private float CharWidth { get { return 0.55f * Size; } }
		private float LineHeight { get { return 1.25f * Size; } }

		private string Visible(GUIContent content)
		{
			string t = content == null ? null : content.text;
			if (t == null) return string.Empty;
			return richText ? sTags.Replace(t, string.Empty) : t;
		}

		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = Visible(content).Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			return new Vector2(longest * CharWidth + padding.left + padding.right, lines.Length * LineHeight + padding.top + padding.bottom);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			if (!wordWrap) return CalcSize(content).y;
			// With width 100 and no padding, perLine is (int)(100 / 8.8) = 11, so "hello wide
			// world" breaks after "wide" into 2 lines, 40 px high.
			int perLine = Math.Max(1, (int)((width - padding.left - padding.right) / CharWidth));
			int count = 0;
			foreach (string paragraph in Visible(content).Split('\n'))
			{
				int used = 0;
				count++;
				foreach (string word in paragraph.Split(' '))
				{
					int len = word.Length;
					if (used > 0 && used + 1 + len > perLine) { count++; used = 0; }
					if (used > 0) used++;
					used += len;
					while (used > perLine) { count++; used -= perLine; }
				}
			}
			return count * LineHeight + padding.top + padding.bottom;
		}

		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
			GUI.Record(position, Visible(content));
		}

		public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
			Draw(position, new GUIContent(text), isHover, isActive, on, hasKeyboardFocus);
		}
	}

	public static class GL
	{
		public const int TRIANGLES = 4;
		public const int QUADS = 7;

		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void TexCoord(Vector3 v) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void SetRevertBackfacing(bool revertBackFaces) { }
	}
}
