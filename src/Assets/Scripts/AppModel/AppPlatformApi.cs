/*
 * Holds a nullable login flag that starts null and only the class can set.
 */
namespace AssemblyCSharp
{
	public class AppPlatformApi
	{
		public bool? IsLoggedIn { get; private set; }

		public AppPlatformApi()
		{
		}
	}
}
