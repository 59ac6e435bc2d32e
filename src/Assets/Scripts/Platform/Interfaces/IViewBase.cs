/*
 * A view that can be opened and closed.
 */
namespace AssemblyCSharp
{
	public interface IViewBase
	{
		void Open();
		void Close();
	}
}
