/*
 * A clickable that also holds a toggle state, which can be read and set through Toogle.
 */
namespace AssemblyCSharp
{
	public interface IGUIToogleClickable : IGUIClickable  {
		bool IsToggled { get; }
		void Toogle(bool toogleState);
	}
}
