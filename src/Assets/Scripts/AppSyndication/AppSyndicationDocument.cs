/*
 * Wraps a list of syndication stories together with their source and parse date, and makes the
 * document enumerable over those stories in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AssemblyCSharp{

	public class AppSyndicationDocument: IEnumerable<AppSyndicationStory>{
		List<AppSyndicationStory> mStories = new List<AppSyndicationStory>();
		
		/// <summary>
		/// The given list is kept by reference and replaces the empty initial list, so it must be
		/// non-null for enumeration to work, and later changes by the caller show through.
		/// </summary>
		public AppSyndicationDocument(AppSyndicationSource source,DateTime parseDate,List<AppSyndicationStory> stories){
			mStories = stories;
			Source = source;
			ParseDate = parseDate;
		}

		IEnumerator IEnumerable.GetEnumerator(){
			return (IEnumerator)mStories.GetEnumerator ();
		}
		public AppSyndicationSource Source{ get; private set;}
		public DateTime ParseDate{ get; private set;}

		public IEnumerator<AppSyndicationStory> GetEnumerator(){
			return (IEnumerator<AppSyndicationStory>)mStories.GetEnumerator ();
		}
	}

}
