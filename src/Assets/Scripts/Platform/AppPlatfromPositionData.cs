/*
 * Declares an empty position data type with only a default constructor.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatfromPositionData
	{
		public AppPlatfromPositionData()
		{
		}
	}
}
