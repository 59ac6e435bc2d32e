/*
 * Combines MVC initialization and base view behavior with a call to refresh assets.
 */
namespace AssemblyCSharp
{
	public interface IAssetSelectionView : IMVCItem, IViewBase {
		void RefreshAssets();
	}
}
