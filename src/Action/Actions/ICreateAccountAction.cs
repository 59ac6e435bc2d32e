/*
 * Exposes an optional integer customer id and a regulation flag to the types that implement it.
 */
namespace AssemblyCSharp
{
	public interface ICreateAccountAction {
		int? CustomerId { get; }
		bool IsRegulation { get; }
	}
}
