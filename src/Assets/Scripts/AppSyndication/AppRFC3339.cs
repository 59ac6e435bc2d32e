using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace AssemblyCSharp{

	/// <summary>
	/// Parses the dates of feeds: RFC 3339 (Atom "published", "2003-12-13T18:30:02Z") and
	/// RFC 822 (RSS "pubDate", "Sat, 13 Dec 2003 18:30:02 GMT"). The result is in local time.
	/// </summary>
	public static class AppRFC3339 {

		private static readonly string[] sFormats = {
			"yyyy-MM-dd'T'HH:mm:ssK", "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFK",
			"ddd, d MMM yyyy HH:mm:ss zzz", "d MMM yyyy HH:mm:ss zzz", "ddd, d MMM yyyy HH:mm zzz", "d MMM yyyy HH:mm zzz",
			"ddd, d MMM yy HH:mm:ss zzz", "d MMM yy HH:mm:ss zzz", "ddd, d MMM yy HH:mm zzz", "d MMM yy HH:mm zzz"
		};

		// RFC 822 zone names and numeric offsets without a colon, made "+hh:mm".
		private static readonly Regex sZone = new Regex(@"\s(GMT|UT|UTC|Z|EST|EDT|CST|CDT|MST|MDT|PST|PDT|[+-]\d{4})$");

		public static bool TryParse(string text, out DateTime time) {
			time = DateTime.MinValue;
			if (text == null) {
				return false;
			}
			string value = sZone.Replace(text.Trim(), m => " " + ZoneOffset(m.Groups[1].Value));
			if (value.Length > 10 && value[10] == 't') {
				value = value.ToUpperInvariant();
			}
			DateTimeOffset result;
			if (!DateTimeOffset.TryParseExact(value, sFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result)) {
				return false;
			}
			time = result.LocalDateTime;
			return true;
		}

		private static string ZoneOffset(string zone) {
			switch (zone) {
			case "EST": case "CDT": return "-05:00";
			case "EDT": return "-04:00";
			case "CST": case "MDT": return "-06:00";
			case "MST": case "PDT": return "-07:00";
			case "PST": return "-08:00";
			}
			if (zone[0] == '+' || zone[0] == '-') {
				return zone.Substring(0, 3) + ":" + zone.Substring(3);
			}
			return "+00:00";
		}
	}
}
