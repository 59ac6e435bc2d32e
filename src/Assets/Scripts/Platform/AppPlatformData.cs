/*
 * Cache item holding a validity flag and the platform's inner data.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatformData: CacheItemBase, IJsonParsable
	{
		public AppPlatformData()
		{
		}

		public bool? isValid { get; private set; }
		public AppPlatformInnerData data { get; private set; }
	}
}
