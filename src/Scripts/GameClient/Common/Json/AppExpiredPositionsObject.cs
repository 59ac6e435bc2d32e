/*
 * Wraps the grouped expired positions under data and inherits from CacheItemBase.
 */
namespace AssemblyCSharp
{
    public class AppExpiredPositionsObject : CacheItemBase, IJsonParsable
    {
        public AppExpiredPositionsObject() : base()
        {
        }

        public AppExpiredPositionsInnerObject data { get; private set; }
    }
}
