/*
 * Lets an item take part in a collapse, with data attached.
 */
namespace AssemblyCSharp
{
	public interface IScrollListCollapseable
	{
		float CollapseStart(bool open);
		void CollapseEnd(bool open);
		object CollapseData { get; set; }
	}
}
