/*
 * Parses one line series of [time, rate] rows from JSON into GraphPoint values sorted by time. Any
 * parse failure discards the whole series, and PointCount and GetPoint expose the result.
 */
using System;
using System.Globalization;
using LitJson;

namespace AssemblyCSharp
{
    public class AppPlatformGraphSeriesObject : IJsonParsable
    {
        /// <summary>
        /// Null until a parsable array is assigned through data.
        /// </summary>
        GraphPoint[] mArray;

        public AppPlatformGraphSeriesObject()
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
        /// The index is not checked, so it must stay between 0 and PointCount() - 1.
        /// </summary>
        public GraphPoint GetPoint(int index)
        {
            return mArray[index];
        }

        /// <summary>
        /// Both row entries must be strings. The first is parsed as a long for
        /// GameCommon.UnixTimeStampMsToDateTime, and the second as a decimal with InvariantCulture,
        /// so "1.2345" reads the same on any locale.
        /// </summary>
        GraphPoint FromJson(JsonData data)
        {
            DateTime dateTime = GameCommon.UnixTimeStampMsToDateTime(long.Parse((string)data[0]));
            decimal rate = decimal.Parse((string)data[1], CultureInfo.InvariantCulture);

            return new GraphPoint(rate, dateTime);
        }

        public JsonData data
        {
            get
            {
                // Always returns null, because data only serves as the way in for parsing.
                return null;
            }
            private set
            {
                JsonData json = value;

                try
                {
                    if (json.IsArray)
                    {
                        mArray = new GraphPoint[json.Count];

                        for (int i = 0; i < json.Count; i++)
                        {
                            mArray[i] = FromJson(json[i]);
                        }

                        Array.Sort(mArray, (GraphPoint x, GraphPoint y) =>
                        {
                            // Uses the whole-second difference, so points less than a second apart
                            // compare as equal.
                            return (int)(x.Time - y.Time).TotalSeconds;
                        });
                    }
                }
                catch
                {
                    // Any cast or parse error that is thrown leaves no points at all rather than a
                    // partly filled array.
                    mArray = null;
                }
            }
        }
    }
}
