/*
 * Candle-chart data that implements AppGraphDataBase over the first entry of series; later entries
 * are never read. When series is null or empty, or its first entry has no candles, the queries
 * fall back to defaults: current UTC time, a zero rate, an empty min/max range or one minute.
 * Results rely on the series object having sorted its candles by time, so index 0 is the earliest
 * candle and the last index the latest.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
    public class AppPlatformCandleGraphDataObject : AppGraphDataBase, IJsonParsable
    {
        /// <summary>
        /// Set once by the constructor and reported by IsEmpty whatever series holds. The
        /// parameterless constructor leaves it false.
        /// </summary>
        bool mEmpty;

        public AppPlatformCandleGraphDataObject() : this(false)
        {
        }

        public AppPlatformCandleGraphDataObject(bool empty) : base()
        {
            mEmpty = empty;
        }

        public AppPlatformCandleGraphSeriesObject[] series { get; private set; }

        public override bool IsEmpty()
        {
            return mEmpty;
        }

        /// <summary>
        /// Gives the time of the earliest candle, or the current UTC time when there are no
        /// candles.
        /// </summary>
        public override DateTime MinimumTime()
        {
            if (series == null || series.Length == 0)
            {
                return DateTime.UtcNow;
            }

            if (series[0] == null || series[0].PointCount() == 0)
            {
                return DateTime.UtcNow;
            }

            return series[0].GetCandle(0).Time;
        }

        /// <summary>
        /// Always true, so validity never depends on series. HasData is the check for usable
        /// candles.
        /// </summary>
        public override bool IsValid()
        {
            return true;
        }

        public override bool HasData()
        {
            if (series == null || series.Length == 0)
            {
                return false;
            }

            if (series[0] == null || series[0].PointCount() == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a point from the latest candle's Close and Time. With no candles it gives rate 0
        /// at the current UTC time.
        /// </summary>
        public override GraphPoint LastPoint()
        {
            if (series == null || series.Length == 0 || series[0] == null || series[0].PointCount() == 0)
            {
                return new GraphPoint(0, DateTime.UtcNow);
            }

            AppPlatformCandleInfo candle = series[0].GetCandle(series[0].PointCount() - 1);
            return new GraphPoint(candle.Close, candle.Time);
        }

        public override void GetMinMax(TimeSpan viewTime, out decimal min, out decimal max)
        {
            // These extreme start values let the first included candle replace both bounds. If no
            // candle is included, the method returns with min greater than max.
            min = Decimal.MaxValue;
            max = Decimal.MinValue;

            if (series == null || series.Length == 0 || series[0].PointCount() == 0)
            {
                return;
            }

            AppPlatformCandleGraphSeriesObject series0 = series[0];
            int count = series0.PointCount();

            if (count == 0)
            {
                return;
            }

            DateTime starTime = DateTime.MinValue;

            // TimeSpan.MaxValue means no window: the start stays at DateTime.MinValue, so every
            // candle counts. Otherwise the window ends at the latest candle; for example, a last
            // candle at 12:10 with a 5-minute viewTime gives a start of 12:05.
            if (viewTime != TimeSpan.MaxValue)
            {
                starTime = series0.GetCandle(count - 1).Time - viewTime;
            }

            for (int i = 0; i < count; i++)
            {
                AppPlatformCandleInfo candle = series0.GetCandle(i);
                // The test is strictly later than the start, so in that example a candle at 12:05
                // is left out and one at 12:06 counts.
                if (candle.Time > starTime)
                {
                    // Uses each candle's Low for the minimum and its High for the maximum, so the
                    // range can be wider than the open and close values.
                    min = System.Math.Min(candle.Low, min);
                    max = System.Math.Max(candle.High, max);
                }
            }
        }

        public override TimeSpan TotalTime()
        {
            if (series == null || series.Length == 0 || series[0].PointCount() == 0)
            {
                // Returns one minute when there is nothing to measure. A single candle gives a
                // zero span.
                return TimeSpan.FromMinutes(1);
            }

            AppPlatformCandleGraphSeriesObject series0 = series[0];
            return series0.GetCandle(series0.PointCount() - 1).Time - series0.GetCandle(0).Time;
        }
    }
}
