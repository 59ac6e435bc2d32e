/*
 * Declares an empty settings type with only a default constructor.
 */
namespace AssemblyCSharp
{
	public class AppExpiryTimeSettings
	{
		public AppExpiryTimeSettings()
		{
		}
	}
}
