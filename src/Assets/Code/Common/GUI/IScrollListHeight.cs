/*
 * Lets an item report the height it needs at a given width.
 */
namespace AssemblyCSharp
{
	public interface IScrollListHeight
	{
		float GetHeight(float width);
	}
}
