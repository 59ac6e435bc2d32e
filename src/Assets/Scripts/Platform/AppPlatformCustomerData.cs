/*
 * Cache item wrapping customer data. GetSpeicificData returns the first customer, or null when
 * data or its customer list is missing or empty.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatformCustomerData: CacheItemBase, IJsonParsable
	{
		public AppPlatformCustomerData()
		{
		}

		public bool? isValid { get; private set; }
		public AppPlatformCustomerInnerData data { get; private set; }

		public AppPlatfromCustomerSpecificData GetSpeicificData()
		{
			if( data != null && data.customers != null && data.customers.Length > 0)
			{
				return data.customers[0];
			}

			return null;
		}
	}
}
