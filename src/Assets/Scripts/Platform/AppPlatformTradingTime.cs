/*
 * Holds one weekly trading slot for an asset, with times as HHmmss strings and day running from 1
 * for Sunday to 7 for Saturday. GetMinTime returns the next boundary of today's slot, and
 * IsVisible tells whether now falls inside it. Both parse the strings on first use and cache the
 * result.
 */
using System;
using LitJson;
using System.Globalization;

namespace AssemblyCSharp
{
	public class AppPlatformTradingTime: IJsonParsable
	{
		private DateTime? mfromDateTime;
		private DateTime? mToDateTime;
		private int? mfromTime;
		private int? mToTime;
		public string fromTime { get; private set; }
		public string toTime { get; private set; }

		public int? assetId { get; private set; }
		public int? day { get; private set; }
		public bool? wo { get; private set;}
		public bool? vbl { get; private set;}

		public AppPlatformTradingTime()
		{
		}

		public DateTime GetMinTime(IPlatformConnection connection)
		{
			if(mfromDateTime == null || mToDateTime == null)
			{
				mfromDateTime = DateTime.SpecifyKind(DateTime.ParseExact(fromTime, "HHmmss", CultureInfo.InvariantCulture), DateTimeKind.Utc);
				mToDateTime = DateTime.SpecifyKind(DateTime.ParseExact(toTime, "HHmmss", CultureInfo.InvariantCulture), DateTimeKind.Utc);
			}

			if (connection.IsLoggedIn == false)
			{
				// Logged-out users see only slots marked vbl; for them every other slot counts as
				// closed.
				if (vbl == null || vbl.Value == false)
				{
					return DateTime.MaxValue;
				}
			}

			if( day == null)
			{
				return DateTime.MaxValue;
			}

			DateTime currentTimeUTC = connection.Time.UtcNow;
			int currentDayOfWeek = (int)connection.Time.UtcNow.DayOfWeek + 1;

			if( day == null || day != currentDayOfWeek)
			{
				return DateTime.MaxValue;
			}

			// E.g. for slot 080000 to 170000, the opening time is returned at 07:00, the closing
			// time at 12:00, and MaxValue after 17:00.
			if (currentTimeUTC < mfromDateTime.Value)
			{
				return mfromDateTime.Value;
			}

			if (currentTimeUTC < mToDateTime.Value)
			{
				return mToDateTime.Value;
			}

			return DateTime.MaxValue;
		}

		public bool IsVisible(IPlatformConnection connection)
		{
			if(mfromTime == null || mToTime == null)
			{
				mfromTime = int.Parse(fromTime);
				mToTime = int.Parse(toTime);
			}

			if (connection.IsLoggedIn == false)
			{
				if (vbl == null || vbl.Value == false)
				{
					return false;
				}
			}

			if(connection.Time == null)
			{
				return false;
			}

			// Turns the time of day into an integer, e.g. 14:05:09 becomes 140509, so with parsed
			// bounds 80000 and 170000 the comparison below includes both ends.
			int currentTimeUTC = int.Parse(connection.Time.UtcNow.ToString("HHmmss"));
			int currentDayOfWeek = (int)connection.Time.UtcNow.DayOfWeek + 1;

			if( day == null || day.Value != currentDayOfWeek)
			{
				return false;
			}

			if (mfromTime.Value > currentTimeUTC || currentTimeUTC > mToTime.Value)
			{
				return false;
			}

			return true;
		}
	}
}
