/*
 * A marker for position info input; it declares no members.
 */
namespace AssemblyCSharp
{
	public interface IPositionDataInput
	{
	}
}
