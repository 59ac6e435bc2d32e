using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace AssemblyCSharp
{
	/// <summary>
	/// Common helpers: rect and vector geometry in normalized rect space, proportional stretch,
	/// unix time, number formats and small string helpers.
	/// </summary>
	public static class GameCommon
	{
		private static readonly DateTime sEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		private static readonly Regex sHtmlTags = new Regex("<[^>]*>");

		public class IntComparator : IEqualityComparer<int>
		{
			public bool Equals(int x, int y) { return x == y; }
			public int GetHashCode(int obj) { return obj; }
		}

		public class LongComparator : IEqualityComparer<long>
		{
			public bool Equals(long x, long y) { return x == y; }
			public int GetHashCode(long obj) { return obj.GetHashCode(); }
		}

		#region Time

		public static DateTime UnixTimeStampToDateTime(long seconds)
		{
			return sEpoch.AddSeconds(seconds);
		}

		public static DateTime UnixTimeStampToDateTime(decimal seconds)
		{
			return sEpoch.AddSeconds((double)seconds);
		}

		public static DateTime UnixTimeStampMsToDateTime(long milliseconds)
		{
			return sEpoch.AddMilliseconds(milliseconds);
		}

		public static long DateTimeToUnixTimeStamp(DateTime time)
		{
			return (long)(time.ToUniversalTime() - sEpoch).TotalSeconds;
		}

		#endregion

		#region Geometry

		public static Rect GetScreenRect()
		{
			return new Rect(0, 0, Screen.width, Screen.height);
		}

		public static bool CompareRect(Rect a, Rect b)
		{
			return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		}

		/// <summary>The point at the normalized position (0..1, 0..1) of a rect.</summary>
		public static Vector2 InterpolateInRect(Rect rect, Vector2 normalized)
		{
			return new Vector2(rect.x + normalized.x * rect.width, rect.y + normalized.y * rect.height);
		}

		/// <summary>The normalized position of a point within a rect.</summary>
		public static Vector2 GetInRectSpace(Rect rect, Vector2 point)
		{
			return new Vector2((point.x - rect.x) / rect.width, (point.y - rect.y) / rect.height);
		}

		/// <summary>The normalized rect of an inner rect within an outer one.</summary>
		public static Rect GetInRectSpace(Rect outer, Rect inner)
		{
			return new Rect((inner.x - outer.x) / outer.width, (inner.y - outer.y) / outer.height,
				inner.width / outer.width, inner.height / outer.height);
		}

		/// <summary>The part of a rect given by a normalized rect.</summary>
		public static Rect SubRect(Rect rect, Rect normalized)
		{
			return new Rect(rect.x + normalized.x * rect.width, rect.y + normalized.y * rect.height,
				normalized.width * rect.width, normalized.height * rect.height);
		}

		public static Rect SubRect(Rect rect, float x, float y, float width, float height)
		{
			return SubRect(rect, new Rect(x, y, width, height));
		}

		/// <summary>Maps a point of one rect onto the same relative point of another.</summary>
		public static Vector2 ConvertVector(Rect from, Rect to, Vector2 point)
		{
			return InterpolateInRect(to, GetInRectSpace(from, point));
		}

		/// <summary>Moves a rect so that its point at the normalized anchor lies on the given point.</summary>
		public static Rect CenterRectOnVector(Rect rect, Vector2 anchor, Vector2 point)
		{
			rect.x = point.x - anchor.x * rect.width;
			rect.y = point.y - anchor.y * rect.height;
			return rect;
		}

		public static Rect Inset(Rect rect, float left, float top, float right, float bottom)
		{
			return new Rect(rect.x + left, rect.y + top, rect.width - left - right, rect.height - top - bottom);
		}

		public static Rect Union(this Rect a, Rect b)
		{
			float xMin = Mathf.Min(a.xMin, b.xMin), yMin = Mathf.Min(a.yMin, b.yMin);
			return new Rect(xMin, yMin, Mathf.Max(a.xMax, b.xMax) - xMin, Mathf.Max(a.yMax, b.yMax) - yMin);
		}

		/// <summary>The width keeping the proportions of the given size at the given height.</summary>
		public static float GetWidthProportionalStrech(float height, Rect size)
		{
			return size.height == 0 ? 0 : height * size.width / size.height;
		}

		public static float GetWidthProportionalStrech(float height, IGameDrawable drawable)
		{
			return GetWidthProportionalStrech(height, new Rect(0, 0, drawable.Width, drawable.Height));
		}

		/// <summary>The height keeping the proportions of the given size at the given width.</summary>
		public static float GetHeightProportionalStrech(float width, Rect size)
		{
			return size.width == 0 ? 0 : width * size.height / size.width;
		}

		public static float GetHeightProportionalStrech(float width, IGameDrawable drawable)
		{
			return GetHeightProportionalStrech(width, new Rect(0, 0, drawable.Width, drawable.Height));
		}

		/// <summary>The largest rect of the drawable's proportions that fits in the area, centered.</summary>
		public static Rect BestFit(Rect area, IGameDrawable drawable)
		{
			if (drawable.Width == 0 || drawable.Height == 0)
			{
				return area;
			}
			float scale = Mathf.Min(area.width / drawable.Width, area.height / drawable.Height);
			Rect result = new Rect(0, 0, drawable.Width * scale, drawable.Height * scale);
			result.center = area.center;
			return result;
		}

		/// <summary>A thin rect under the text as it is placed in the rect by the anchor.</summary>
		public static Rect GetUnderlinePosition(string text, GUIStyle style, TextAnchor anchor, Rect rect)
		{
			Vector2 size = style.CalcSize(new GUIContent(text ?? string.Empty));
			int column = (int)anchor % 3, row = (int)anchor / 3;
			float x = rect.x + (rect.width - size.x) * column / 2f;
			float bottom = rect.y + (rect.height - size.y) * row / 2f + size.y;
			float thickness = Mathf.Max(1f, size.y / 12f);
			return new Rect(x, bottom - thickness, size.x, thickness);
		}

		/// <summary>Where a ray from the center of the unit rect in the given direction leaves it.</summary>
		public static Vector2 RectRayCast(Vector2 direction)
		{
			float max = Mathf.Max(Mathf.Abs(direction.x), Mathf.Abs(direction.y));
			if (max == 0)
			{
				return new Vector2(0.5f, 0.5f);
			}
			return new Vector2(0.5f, 0.5f) + direction * (0.5f / max);
		}

		/// <summary>Whether the angle lies on the sweep going from one angle to another (degrees).</summary>
		public static bool DirectionCheck(float from, float to, float angle)
		{
			float sweep = to - from;
			if (Mathf.Abs(sweep) >= 360f)
			{
				return true;
			}
			float offset = sweep >= 0 ? angle - from : from - angle;
			offset %= 360f;
			if (offset < 0)
			{
				offset += 360f;
			}
			return offset <= Mathf.Abs(sweep);
		}

		/// <summary>The point where the segment crosses the horizontal line y, or null.</summary>
		public static Vector2? SegmenetHorizontalIntersection(Vector2 a, Vector2 b, float y)
		{
			if (a.y == b.y || (a.y - y) * (b.y - y) > 0)
			{
				return null;
			}
			return a + (b - a) * ((y - a.y) / (b.y - a.y));
		}

		/// <summary>The point where the segment crosses the vertical line x, or null.</summary>
		public static Vector2? SegmenetVerticalIntersection(Vector2 a, Vector2 b, float x)
		{
			if (a.x == b.x || (a.x - x) * (b.x - x) > 0)
			{
				return null;
			}
			return a + (b - a) * ((x - a.x) / (b.x - a.x));
		}

		public static float Distance(float a, float b)
		{
			return Mathf.Abs(a - b);
		}

		#endregion

		#region Text

		/// <summary>A composite format showing exactly the given number of decimals: 3 gives "{0:0.000}".</summary>
		public static string TailDigitsToFormat(int tailDigits)
		{
			return tailDigits > 0 ? "{0:0." + new string('0', tailDigits) + "}" : "{0:0}";
		}

		/// <summary>Like TailDigitsToFormat, trailing zeros omitted: 3 gives "{0:0.###}".</summary>
		public static string TailDigitsToFormatOmit(int tailDigits)
		{
			return tailDigits > 0 ? "{0:0." + new string('#', tailDigits) + "}" : "{0:0}";
		}

		public static char GetHex(int value)
		{
			return "0123456789ABCDEF"[value & 0x0F];
		}

		public static string StripHtml(string html)
		{
			if (html == null)
			{
				return null;
			}
			return WebUtility.HtmlDecode(sHtmlTags.Replace(html, string.Empty));
		}

		public static string NullToEmpty(string text)
		{
			return text ?? string.Empty;
		}

		/// <summary>Comma separated decimals ("10,25,50"); empty for null or empty.</summary>
		public static decimal[] StringToDecimalArray(string csv)
		{
			List<decimal> result = new List<decimal>();
			foreach (string part in SplitCsv(csv))
			{
				decimal value;
				if (decimal.TryParse(part, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
				{
					result.Add(value);
				}
			}
			return result.ToArray();
		}

		/// <summary>Comma separated integers ("1,2,3"); empty for null or empty.</summary>
		public static int[] StringToIntArray(string csv)
		{
			List<int> result = new List<int>();
			foreach (string part in SplitCsv(csv))
			{
				int value;
				if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				{
					result.Add(value);
				}
			}
			return result.ToArray();
		}

		private static string[] SplitCsv(string csv)
		{
			return csv == null ? new string[0] : csv.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>A readable one-line dump of the public properties of an object.</summary>
		public static string DumpObject(object obj)
		{
			if (obj == null)
			{
				return "null";
			}
			StringBuilder build = new StringBuilder(obj.GetType().Name).Append(" {");
			foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length == 0)
				{
					build.Append(' ').Append(property.Name).Append('=').Append(property.GetValue(obj, null) ?? "null").Append(';');
				}
			}
			return build.Append(" }").ToString();
		}

		#endregion
	}
}
