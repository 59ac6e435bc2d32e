/*
 * Groups the customer payload: customer records, one position array per product kind, and stored
 * credit cards, which reuse AppFundData. Each array stays null when absent, so callers must check
 * before indexing, as GetSpeicificData does.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatformCustomerInnerData: IJsonParsable
	{
		public AppPlatformCustomerInnerData()
		{
		}

		public AppPlatfromCustomerSpecificData[] customers { get; private set; }
		public AppBinaryPlatformPosition[] binaryPositions { get; private set; }
		public AppPlatfromForexPosition[] forexPositions { get; private set; }
		public App60SecPositionData[] sixtySecondsPositions { get; private set; }
		public AppPlatformldoPositions[] ldoPositions { get; private set; }
		public AppOneTouchPlatformPosition[] oneTouchPositions { get; private set; }
		public AppFundData[] creditCards { get; private set; }
	}
}
