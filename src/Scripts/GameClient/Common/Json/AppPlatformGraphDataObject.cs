/*
 * Line-chart data over the first entry of series, implementing AppGraphDataBase. IsValid, and
 * HasData through it, check that this first series exists and holds points. MinimumTime,
 * LastPoint, GetMinMax and TotalTime index series[0] without guards, so they rely on that check
 * having passed. Times come out in order because the series object sorts its points when it parses
 * them.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
    public class AppPlatformGraphDataObject : AppGraphDataBase, IJsonParsable
    {
        bool mEmpty;

        public AppPlatformGraphDataObject() : this(false)
        {
        }

        public AppPlatformGraphDataObject(bool empty)
        {
            mEmpty = empty;
        }

        public AppPlatformGraphSeriesObject[] series { get; private set; }

        public override bool IsEmpty()
        {
            return mEmpty;
        }

        /// <summary>
        /// Precondition: IsValid() is true. Otherwise indexing series[0] or its first point throws.
        /// </summary>
        public override DateTime MinimumTime()
        {
            return series[0].GetPoint(0).Time;
        }

        public override bool IsValid()
        {
            if (series == null)
            {
                return false;
            }

            if (series.Length == 0)
            {
                return false;
            }

            if (series[0] == null)
            {
                return false;
            }

            if (series[0].PointCount() == 0)
            {
                return false;
            }

            return true;
        }

        public override bool HasData()
        {
            return IsValid();
        }

        /// <summary>
        /// Returns the stored last point itself, which is the latest one given the series sort.
        /// </summary>
        public override GraphPoint LastPoint()
        {
            return series[0].GetPoint(series[0].PointCount() - 1);
        }

        public override void GetMinMax(TimeSpan viewTime, out decimal min, out decimal max)
        {
            AppPlatformGraphSeriesObject series0 = series[0];
            int count = series0.PointCount();

            // With no points in range, min stays at the largest decimal and max at the smallest,
            // so min greater than max marks an empty result.
            min = Decimal.MaxValue;
            max = Decimal.MinValue;

            if (count == 0)
            {
                return;
            }

            DateTime starTime = DateTime.MinValue;

            // TimeSpan.MaxValue takes every point. Any other span keeps points later than the last
            // point's time minus viewTime; for example, a last point at 09:30 with 10 minutes
            // keeps the points after 09:20.
            if (viewTime != TimeSpan.MaxValue)
            {
                starTime = series0.GetPoint(count - 1).Time - viewTime;
            }

            for (int i = 0; i < count; i++)
            {
                GraphPoint rate = series0.GetPoint(i);
                if (rate.Time > starTime)
                {
                    // The single Rate value feeds both bounds, whereas the candle data uses Low
                    // and High.
                    min = System.Math.Min(rate.Rate, min);
                    max = System.Math.Max(rate.Rate, max);
                }
            }
        }

        /// <summary>
        /// Gives the span from the first point to the last, which is zero for a single point.
        /// </summary>
        public override TimeSpan TotalTime()
        {
            AppPlatformGraphSeriesObject series0 = series[0];
            return series0.GetPoint(series0.PointCount() - 1).Time - series0.GetPoint(0).Time;
        }
    }
}
