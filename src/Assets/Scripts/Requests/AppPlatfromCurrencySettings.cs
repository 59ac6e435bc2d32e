/*
 * Declares an empty parsable currency settings type with a default constructor.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatformCurrencySettings: IJsonParsable
	{
		public AppPlatformCurrencySettings()
		{
		}
	}
}
