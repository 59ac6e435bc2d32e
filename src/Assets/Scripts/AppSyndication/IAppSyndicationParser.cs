/*
 * Declares parsing XML text from a source URL into a syndication document.
 */
using System;

namespace AssemblyCSharp{
	public interface IAppSyndicationParser{
		AppSyndicationDocument ParseDocument( string sourceUrl, String xml );
	}
}
