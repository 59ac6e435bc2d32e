/*
 * Groups the platform catalogue: assets, their trading times, and the option and rule lists per
 * product. binaryOptions and sixtySecondsOptions share the element type AppPlatformBinaryOption,
 * so one type describes both lists.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatformInnerData: IJsonParsable
	{
		public AppPlatformInnerData()
		{
		}

		public AppPlatformAssetData[] assets { get; private set; }
		public AppPlatformTradingTime[] assetsTradingTimes { get; private set; }
		public AppPlatformBinaryOption[] binaryOptions { get; private set; }
		public AppPlatformForexRule[] forexRules { get; private set; }
		public AppPlatformldoVirtualOption[] ldoVirtualOptions { get; private set; }
		public AppPlatfromOneTouchOption[] oneTouchOptions { get; private set; }
		public AppPlatfrom60SecRule[] rulesSixtySeconds { get; private set; }
		public AppPlatformBinaryOption[] sixtySecondsOptions { get; private set; }
	}
}
