/*
 * Keeps a clock aligned to a server clock. A stopwatch started at construction moves a local time
 * base forward, and SetQuery stores the gap between a server UTC reading and that local time,
 * corrected by half the round trip. UtcNow adds that gap to the local time. Now and FormatDateTime
 * also add the time-zone offset set through SetTimeZone or the five-argument SetQuery.
 */
using UnityEngine;
using System;


namespace AssemblyCSharp
{
	public class PlatformSynchronizedTime : IPlatformTime
	{
        private DateTime mServerUtcTime;
        private DateTime mQueryUtcTime;
        private TimeSpan mDiffrence;
        private TimeSpan mTimeZone;
        private string mTimeZoneName = "GMT";
        private System.Diagnostics.Stopwatch mWatch;
        private DateTime mItemStart;



        public PlatformSynchronizedTime()
        {
            DateTime start = DateTime.UtcNow;
            DateTime end = DateTime.UtcNow;

            // The stopwatch is counted from this instant, so the local time base begins at the
            // system UTC time of construction.
            mItemStart = start;

            mWatch = new System.Diagnostics.Stopwatch();
            mWatch.Start();
            // With a zero round trip, the starting gap is only the ticks elapsed since start was
            // read, so UtcNow begins almost equal to the system UTC clock and the zone is the
            // default name with a zero offset.
            SetQuery(start, end, TimeSpan.Zero,TimeSpan.Zero,mTimeZoneName);
        }

        public void SetQuery(DateTime serverUtcTime, DateTime queryUtcTime, TimeSpan roundTrip)
        {
            mServerUtcTime = serverUtcTime;
            mQueryUtcTime = LocalTime;
            // Half the round trip is added so the server reading is treated as taken midway. For
            // example, a 300 ms round trip adds 150 ms to the gap. Sub-millisecond parts are
            // truncated by the int cast.
            roundTrip = new TimeSpan(0, 0, 0, 0, (int)(roundTrip.TotalMilliseconds / 2.0));
            mDiffrence = mServerUtcTime - mQueryUtcTime + roundTrip;
        }

        public void SetTimeZone(TimeSpan timeZone,string timeZoneName)
        {
            mTimeZone = timeZone;
            mTimeZoneName = timeZoneName;
        }
        public void SetQuery(DateTime serverUtcTime, DateTime queryUtcTime, TimeSpan roundTrip,TimeSpan timeZone, string timeZoneName)
        {
            SetTimeZone(timeZone, timeZoneName);
            SetQuery(serverUtcTime, queryUtcTime, roundTrip);
        }

        public string TimeZone { get { return mTimeZoneName; } }
        public TimeSpan TimeZoneOffset { get { return mTimeZone; } }


        /// <summary>
        /// Built from the stopwatch rather than by reading the system clock again, so later changes
        /// to the device clock do not move it.
        /// </summary>
        private DateTime LocalTime { get { return mItemStart + TimeSpan.FromMilliseconds(mWatch.ElapsedMilliseconds); } }

        public object Tag { get; set; }

        public string FormatDateTime(DateTime date, string format)
        { 
            // The offset is added to the value, not to its Kind, so the format is applied to the
            // shifted wall time.
            date += mTimeZone;

            return date.ToString(format);
        }

        public DateTime UtcNow { get { return LocalTime + mDiffrence; } }

        public DateTime Now { get { return UtcNow + mTimeZone; } }
	}
}
