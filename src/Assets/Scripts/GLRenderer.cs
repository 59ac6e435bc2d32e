using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	// The drawing layer every control goes through. Images are textured quads drawn with GL in screen pixels, batched
	// while the texture stays the same; text and text fields are drawn through GUIStyle, which first ends the batch, so
	// what is drawn later is on top. Groups, scroll views, windows and the matrix are IMGUI's.
	public static class GLRenderer
	{
		private static readonly Dictionary<Texture, Material> sMaterials = new Dictionary<Texture, Material>();
		private static readonly GUIStyle sPlain = new GUIStyle();
		private static bool sStarted;
		private static Texture sBatch;

		public static Matrix4x4 matrix
		{
			get { return GUI.matrix; }
			set { GUI.matrix = value; }
		}

		// GL in screen pixels for this OnGUI call (only a repaint draws).
		public static void StartGL()
		{
			// Only a repaint draws. sStarted keeps the matrix from being pushed twice before
			// DoneGl pops it.
			if (sStarted || Event.current.type != EventType.Repaint)
			{
				return;
			}
			GL.PushMatrix();
			GL.LoadPixelMatrix();
			sStarted = true;
		}

		public static void DoneGl()
		{
			GLEnd();
			if (sStarted)
			{
				GL.PopMatrix();
				sStarted = false;
			}
		}

		// Ends the quads begun, before someone draws in another way.
		public static void GLEnd()
		{
			if (sBatch == null)
			{
				return;
			}
			GL.End();
			sBatch = null;
		}

		// A run of drawing whose batch of quads neither starts before it nor goes on after it.
		public static void BeginTextNode()
		{
			GLEnd();
		}

		public static void EndTextNode()
		{
			GLEnd();
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			if (Event.current.type != EventType.Repaint || string.IsNullOrEmpty(text))
			{
				return;
			}
			// Quads still open would otherwise be mixed with the style's drawing.
			GLEnd();
			(style ?? sPlain).Draw(position, text, false, false, false, false);
		}

		// Draws the part subset (texture coordinates, origin at the bottom left) of texture into position (GUI coordinates).
		public static void Render(Rect position, Texture texture, Rect subset)
		{
			if (Event.current.type != EventType.Repaint || texture == null)
			{
				return;
			}
			StartGL();
			// Quads in a row with one texture share a single GL.Begin. Materials are cached per
			// texture and never removed.
			if (sBatch != texture)
			{
				GLEnd();
				Material material;
				if (!sMaterials.TryGetValue(texture, out material))
				{
					material = new Material(Shader.Find("Sprites/Default"));
					material.mainTexture = texture;
					sMaterials[texture] = material;
				}
				material.SetPass(0);
				GL.Begin(GL.QUADS);
				sBatch = texture;
			}
			// GUI y grows downward but texture v grows upward, so the top edge takes subset.yMax.
			Vertex(position.xMin, position.yMin, subset.xMin, subset.yMax);
			Vertex(position.xMax, position.yMin, subset.xMax, subset.yMax);
			Vertex(position.xMax, position.yMax, subset.xMax, subset.yMin);
			Vertex(position.xMin, position.yMax, subset.xMin, subset.yMin);
		}

		private static void Vertex(float x, float y, float u, float v)
		{
			// GUIToScreenPoint applies the groups, scroll views and GUI.matrix. The pixel matrix
			// has its origin at the bottom left, so y is flipped: with a screen 1080 high, GUI y 0
			// becomes GL y 1080.
			Vector2 screen = GUIUtility.GUIToScreenPoint(new Vector2(x, y));
			GL.TexCoord(new Vector3(u, v, 0f));
			GL.Vertex(new Vector3(screen.x, Screen.height - screen.y, 0f));
		}

		public static void BeginGroup(Rect position)
		{
			// A group changes the clipping and offset of later drawing, so quads begun before it
			// must be ended first.
			GLEnd();
			GUI.BeginGroup(position);
		}

		public static void EndGroup()
		{
			GLEnd();
			GUI.EndGroup();
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			GLEnd();
			return GUI.BeginScrollView(position, scrollPosition, viewRect);
		}

		public static void EndScrollView()
		{
			GLEnd();
			GUI.EndScrollView();
		}

		public static Rect Window(int id, Rect position, GUI.WindowFunction func)
		{
			GLEnd();
			return GUI.Window(id, position, func, string.Empty);
		}

		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUIUtility.RotateAroundPivot(angle, pivot);
		}

		// A text field with keyboard control id. A press inside gives it the keyboard (focused tells when it just got it,
		// as does focus asking for it), a press outside takes the keyboard away. With the keyboard, typed characters are
		// added and Backspace removes the last one; Return adds a line when multiline, else ends the editing. input is
		// the text as typed and draw the text as shown (right-to-left text reordered); both come back changed, content
		// holds draw and GUI.changed is set. If content no longer holds draw, its owner has replaced the text.
		public static void DoTextField(Rect position, int id, GUIContent content, bool multiline, int maxLength, GUIStyle style,
			bool password, bool focus, out bool focused, ref string input, ref string draw, bool rtl)
		{
			focused = false;
			Event e = Event.current;
			// A focus request takes the keyboard only once. focused is true only on the call where
			// it changes.
			if (focus && GUIUtility.keyboardControl != id)
			{
				GUIUtility.keyboardControl = id;
				focused = true;
			}

			switch (e.type)
			{
			case EventType.MouseDown:
				if (position.Contains(e.mousePosition))
				{
					if (GUIUtility.keyboardControl != id)
					{
						GUIUtility.keyboardControl = id;
						focused = true;
					}
					// Used so no other control takes the same press.
					e.Use();
				}
				else if (GUIUtility.keyboardControl == id)
				{
					GUIUtility.keyboardControl = 0;
				}
				break;

			case EventType.KeyDown:
				if (GUIUtility.keyboardControl == id && Edit(e, position, content, multiline, maxLength, style, ref input, ref draw, rtl))
				{
					content.text = draw;
					GUI.changed = true;
					e.Use();
				}
				break;

			case EventType.Repaint:
				GLEnd();
				string shown = content.text ?? string.Empty;
				if (password)
				{
					// One asterisk per character of the shown text.
					shown = new string('*', shown.Length);
				}
				(style ?? sPlain).Draw(position, shown, false, false, false, GUIUtility.keyboardControl == id);
				break;
			}
		}

		private static bool Edit(Event e, Rect position, GUIContent content, bool multiline, int maxLength, GUIStyle style,
			ref string input, ref string draw, bool rtl)
		{
			string current = content.text ?? string.Empty;
			// The owner replaced the text, so editing restarts from it and discards the typed
			// input.
			if (current != draw)
			{
				input = current;
				draw = current;
			}

			string text = input ?? string.Empty;
			char c = e.character;
			if (e.keyCode == KeyCode.Backspace || c == '\b')
			{
				if (text.Length == 0)
				{
					return false;
				}
				text = text.Substring(0, text.Length - 1);
			}
			else if (e.keyCode == KeyCode.Return || e.keyCode == KeyCode.KeypadEnter || c == '\n' || c == '\r')
			{
				if (!multiline)
				{
					// In a single line, Return gives up the keyboard and reports no change.
					GUIUtility.keyboardControl = 0;
					return false;
				}
				text += "\n";
			}
			else if (c != '\0' && !char.IsControl(c))
			{
				text += c;
			}
			else
			{
				return false;
			}

			// An edit past maxLength is dropped whole and input and draw stay as they were. A
			// negative maxLength means no limit.
			if (maxLength >= 0 && text.Length > maxLength)
			{
				return false;
			}
			input = text;
			draw = rtl ? RTL.Parse(text, position, style) : text;
			return true;
		}
	}
}
