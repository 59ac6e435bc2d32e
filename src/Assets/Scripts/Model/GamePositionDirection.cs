/*
 * Enumerates the two directions a position can take: Call or Put.
 */
namespace AssemblyCSharp
{
	public enum GamePositionDirection{
		Call, Put
	}
}
