/*
 * Enumerates three modes: Binary, LongTerm and Pairs.
 */
namespace AssemblyCSharp
{
	public enum BinaryMode{
		Binary, LongTerm, Pairs
	}
}
