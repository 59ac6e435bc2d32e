/*
 * Supplies platform UTC and local time, its time zone name and offset, and date formatting.
 */
using System;

namespace AssemblyCSharp
{
	public interface IPlatformTime {
		DateTime UtcNow { get; }
		DateTime Now { get; }
		String TimeZone { get; }
		TimeSpan TimeZoneOffset { get; }
		
		string FormatDateTime(DateTime date, string format);
	}
}
