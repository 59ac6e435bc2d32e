/*
 * Holds the data for one story: title, description, source, logo URL, story URL and date.
 */
using System;

namespace AssemblyCSharp{

	public class AppSyndicationStory {

		public String Title;
		public String Description;
		public String Source;
		public String SourceLogoUrl;
		public String StoryUrl;
		public DateTime Date;

		public AppSyndicationStory(){
		}

	}//AppSyndicationStory
}
