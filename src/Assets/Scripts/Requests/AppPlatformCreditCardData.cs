/*
 * Declares an empty parsable credit card type with a default constructor.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatformCreditCardData: IJsonParsable
	{
		public AppPlatformCreditCardData()
		{
		}
	}
}
