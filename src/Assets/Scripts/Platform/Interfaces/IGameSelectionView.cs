/*
 * Combines the MVC and base view contracts with a RefreshView call.
 */
namespace AssemblyCSharp
{
	public interface IGameSelectionView : IMVCItem, IViewBase {
		void RefreshView();
	}
}
