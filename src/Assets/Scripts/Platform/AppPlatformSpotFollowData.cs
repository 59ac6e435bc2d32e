/*
 * Declares an empty data type with only a default constructor.
 */
namespace AssemblyCSharp
{
	public class AppPlatformSpotFollowData
	{
		public AppPlatformSpotFollowData()
		{
		}
	}
}
