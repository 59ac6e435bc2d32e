/*
 * Parses one candle series from JSON and keeps it as an array sorted by time. Assigning data turns
 * each row into an AppPlatformCandleInfo and sorts the rows; on any failure it drops the whole
 * series. PointCount and GetCandle then serve the result to the candle graph object, which relies
 * on the sort for its first and last candles.
 */
using System;
using System.Globalization;
using LitJson;

namespace AssemblyCSharp
{
    public class AppPlatformCandleGraphSeriesObject : IJsonParsable
    {
        /// <summary>
        /// Null until data is set with a parsable array, and reset to null when parsing fails.
        /// </summary>
        AppPlatformCandleInfo[] mArray;

        public AppPlatformCandleGraphSeriesObject()
        {
        }

        public int PointCount()
        {
            if (mArray == null)
            {
                return 0;
            }
            else
            {
                return mArray.Length;
            }
        }

        /// <summary>
        /// There is no bounds or null check, so callers must keep index below PointCount(), which
        /// is 0 while mArray is null.
        /// </summary>
        public AppPlatformCandleInfo GetCandle(int index)
        {
            return mArray[index];
        }

        /// <summary>
        /// Reads a row of five string entries; for example, [t, "1.10", "1.12", "1.09", "1.11"]
        /// gives Open 1.10, High 1.12, Low 1.09 and Close 1.11 at time t. InvariantCulture makes
        /// the dot the decimal separator whatever the device locale is.
        /// </summary>
        AppPlatformCandleInfo FromJson(JsonData data)
        {
            DateTime dateTime = GameCommon.UnixTimeStampMsToDateTime(long.Parse((string)data[0]));
            decimal open = decimal.Parse((string)data[1], CultureInfo.InvariantCulture);
            decimal high = decimal.Parse((string)data[2], CultureInfo.InvariantCulture);
            decimal low = decimal.Parse((string)data[3], CultureInfo.InvariantCulture);
            decimal close = decimal.Parse((string)data[4], CultureInfo.InvariantCulture);

            return new AppPlatformCandleInfo(open, high, low, close, dateTime);
        }


        public JsonData data
        {
            get
            {
                // The getter returns null, so the parsed candles can only be reached through
                // PointCount and GetCandle.
                return null;
            }
            private set
            {
                JsonData json = value;

                try
                {
                    // A value that is not an array leaves mArray as it was.
                    if (json.IsArray)
                    {
                        mArray = new AppPlatformCandleInfo[json.Count];

                        for (int i = 0; i < json.Count; i++)
                        {
                            mArray[i] = FromJson(json[i]);
                        }

                        Array.Sort(mArray, (AppPlatformCandleInfo x, AppPlatformCandleInfo y) =>
                        {
                            // Compares the whole seconds of the time gap; for example, 10:00:05
                            // against 10:00:02 gives 3, which places the first after the second.
                            // Candles less than a second apart compare as equal.
                            return (int)(x.Time - y.Time).TotalSeconds;
                        });
                    }
                }
                catch
                {
                    // A bad row, a non-string entry or a null value throws inside the try block,
                    // and the whole series is discarded rather than kept partly filled.
                    mArray = null;
                }
            }
        }
    }
}
