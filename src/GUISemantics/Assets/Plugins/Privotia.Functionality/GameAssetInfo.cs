/*
 * Holds an asset's numeric id, string id, drawable name and tag, all read-only from outside.
 * PresentableName starts out equal to the string id.
 */
namespace AssemblyCSharp
{
	public class GameAssetInfo
	{
		public GameAssetInfo (int intID, string id, string drawable, string tagName)
		{
			IntID = intID;
			ID = id;
			PresentableName = id;
			DrawableName = drawable;
			TagName = tagName;
		}
		public string TagName{get;private set;}
		public int IntID{get;private set;}
		public string ID{get;private set;}
		public string PresentableName{get;private set;}
		public string DrawableName{get;private set;}
	}
}
