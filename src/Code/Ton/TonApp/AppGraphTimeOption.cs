/*
 * Holds one graph time choice, as built by AppDownloadConfig from the JSON name, ms and candleSize
 * values; only the constructor sets the properties.
 */
namespace AssemblyCSharp
{
    public class AppGraphTimeOption
    {

        public AppGraphTimeOption(string name, long time, string candleSize)
        {

            Name = name;
            Time = time;
            CandleSize = candleSize;

        }
        public string Name { get; private set; }
        public long Time { get; private set; }

        public string CandleSize { get; private set; }
    }
}
