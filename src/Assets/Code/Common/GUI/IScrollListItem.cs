/*
 * Lets a list assign an item its index, which is write-only here.
 */
namespace AssemblyCSharp
{
	public interface IScrollListItem
	{
		int ListIndex { set; }
	}
}
