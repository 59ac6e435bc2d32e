/*
 * Holds a syndication source's URL, name and image URL as public fields.
 */
using System;

namespace AssemblyCSharp{
	public class AppSyndicationSource {
		public String Url;
		public String Name;
		public String ImageUrl;
	}//AppSyndicationSource
}
