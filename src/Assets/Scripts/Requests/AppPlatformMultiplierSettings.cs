/*
 * Declares an empty parsable multiplier settings type with a default constructor.
 */
namespace AssemblyCSharp
{
	public class AppPlatformMultiplierSettings: IJsonParsable
	{
		public AppPlatformMultiplierSettings()
		{
		}
	}
}
