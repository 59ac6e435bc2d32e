/*
 * Declares an empty manager class that has only a no-argument constructor.
 */
namespace AssemblyCSharp{
	public class AppSyndicationManager{

		public AppSyndicationManager ()
		{
		}
	}
}
