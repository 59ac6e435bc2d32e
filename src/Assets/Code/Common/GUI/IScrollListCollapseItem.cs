/*
 * Exposes a read-only collapse index for an item in a scroll list.
 */
namespace AssemblyCSharp
{
	public interface IScrollListCollapseItem
	{
		int CollapseIndex { get; }
	}
}
