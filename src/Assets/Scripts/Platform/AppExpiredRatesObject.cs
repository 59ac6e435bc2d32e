/*
 * Cache item holding an array of expired rate entries as its inner data.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppExpiredRatesObject: CacheItemBase, IJsonInnerParsable, IJsonParsable
	{
		public AppExpiredRatesObject()
		{
		}

		public AppExpiredRatesInnerObject[] InnerData { get; private set; }
	}
}
