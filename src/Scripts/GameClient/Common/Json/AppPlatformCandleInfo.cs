/*
 * One price candle: open, high, low and close values at a start time, which can be updated in
 * place from a single price value.
 */
using System;

namespace AssemblyCSharp
{
    public class AppPlatformCandleInfo : IJsonParsable
    {
        public AppPlatformCandleInfo(decimal o, decimal h, decimal l, decimal c, DateTime startTime)
        {
            Open = o;
            High = h;
            Low = l;
            Close = c;
            Time = startTime;
        }

        /// <summary>
        /// Widens the range if needed and moves Close to the price; for example, High 1.12, Low
        /// 1.09 and current 1.13 give High 1.13 and Close 1.13, with Low unchanged.
        /// </summary>
        public void UpdateCandle(decimal current)
        {
            if (current > High)
            {
                High = current;
            }

            if (current < Low)
            {
                Low = current;
            }

            Close = current;
        }

        /// <summary>
        /// Only Open changes; High, Low and Close are not adjusted to match it.
        /// </summary>
        public void UpdateBar(decimal current)
        {
            Open = current;
        }

        /// <summary>
        /// Returns 1 when Open equals Close, 2 when Close is higher and 0 when Close is lower.
        /// </summary>
        public int GetCandleDirection()
        {
            if (Open == Close)
            {
                return 1;
            }
            else if (Open < Close)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }

        public decimal Open { get;  private set; }

        public decimal High { get; private set; }

        public decimal Low { get; private set; }

        public decimal Close { get; private set; }

        public DateTime Time { get; private set; }
    }
}
