/*
 * Base for price responses, each of which supplies its own IsValid check.
 */
namespace AssemblyCSharp
{
	public abstract class AppPriceResponseBase : IJsonParsable
	{
		public abstract bool IsValid();

		public AppPriceResponseBase()
		{
		}
	}
}
