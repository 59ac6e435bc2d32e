using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace AssemblyCSharp
{
	// Right-to-left text (Hebrew, Arabic) for a renderer that lays characters out left to right: Parse breaks the text
	// into the lines its rect holds (when the style wraps) and puts each line in visual order, keeping runs of
	// left-to-right words and numbers as they read. Text without right-to-left characters comes back as it was.
	public static class RTL
	{
		private static Dictionary<char, char> sMirrors;

		public static void Init()
		{
			sMirrors = new Dictionary<char, char>
			{
				{ '(', ')' }, { ')', '(' }, { '[', ']' }, { ']', '[' }, { '{', '}' }, { '}', '{' }, { '<', '>' }, { '>', '<' },
			};
		}

		public static bool HasRTLChars(string text)
		{
			if (text == null)
			{
				return false;
			}
			foreach (char c in text)
			{
				if (IsRtl(c))
				{
					return true;
				}
			}
			return false;
		}

		public static string Parse(string text, Rect rect, GUIStyle style)
		{
			if (!HasRTLChars(text))
			{
				return text;
			}
			if (sMirrors == null)
			{
				Init();
			}

			StringBuilder result = new StringBuilder(text.Length);
			bool first = true;
			foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
			{
				foreach (string line in Wrap(paragraph, rect.width, style))
				{
					if (!first)
					{
						result.Append('\n');
					}
					first = false;
					Reorder(line, result);
				}
			}
			return result.ToString();
		}

		private static bool IsRtl(char c)
		{
			if (char.IsDigit(c))
			{
				return false;
			}
			return (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
		}

		private static bool IsLtr(char c)
		{
			return char.IsLetterOrDigit(c) && !IsRtl(c);
		}

		// The lines a wrapping style breaks the paragraph into within width, in reading order.
		private static List<string> Wrap(string paragraph, float width, GUIStyle style)
		{
			List<string> lines = new List<string>();
			if (style == null || !style.wordWrap || width <= 0f)
			{
				lines.Add(paragraph);
				return lines;
			}

			string line = null;
			foreach (string word in paragraph.Split(' '))
			{
				string candidate = line == null ? word : line + " " + word;
				if (line != null && style.CalcSize(new GUIContent(candidate)).x > width)
				{
					lines.Add(line);
					candidate = word;
				}
				line = candidate;
			}
			lines.Add(line);
			return lines;
		}

		// Appends the line from its end to its start; a left-to-right run (with what stands between its letters) keeps
		// its order, and brackets outside such runs are mirrored.
		private static void Reorder(string line, StringBuilder result)
		{
			int i = line.Length - 1;
			while (i >= 0)
			{
				if (!IsLtr(line[i]))
				{
					char mirror;
					result.Append(sMirrors.TryGetValue(line[i], out mirror) ? mirror : line[i]);
					i--;
					continue;
				}

				int start = i;
				for (int j = i - 1; j >= 0 && !IsRtl(line[j]); j--)
				{
					if (IsLtr(line[j]))
					{
						start = j;
					}
				}
				result.Append(line, start, i - start + 1);
				i = start - 1;
			}
		}
	}
}
