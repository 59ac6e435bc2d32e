/*
 * Pairs a caption with a url, and GetName returns the caption so the object can be listed by name.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppSyndicationDataObject: INameString, IJsonParsable
	{
		public AppSyndicationDataObject()
		{
		}

		public AppSyndicationDataObject(string caption, string url)
		{
			Caption = caption;
			Url = url;
		}

		public string Caption { get; private set;}
		public string Url { get; private set;}

		public string GetName()
		{
			return Caption;
		}
	}
}
