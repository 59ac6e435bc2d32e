/*
 * Holds one nullable asset id that only the class can set.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatfromGraphData: IJsonParsable
	{
		public AppPlatfromGraphData()
		{
		}

		public int? AssetId { get; private set;}
	}
}
