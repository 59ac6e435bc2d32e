/*
 * Groups expired positions into five arrays: four hold AppExpiredBinaryPosition and one holds
 * AppExpiredForexPosition. An array that is never assigned stays null rather than empty.
 */
namespace AssemblyCSharp
{
    public class AppExpiredPositionsInnerObject : IJsonParsable
    {
        public AppExpiredPositionsInnerObject()
        {
        }

        public AppExpiredBinaryPosition[] expiredBinary { get; private set; }

        public AppExpiredBinaryPosition[] expiredPairs { get; private set; }

        public AppExpiredBinaryPosition[] expiredLongTerm { get; private set; }

        public AppExpiredBinaryPosition[] expiredSixtySeconds { get; private set; }

        public AppExpiredForexPosition[] expiredForexPosition { get; private set; }
    }
}
