/*
 * Adds opening as a modal, with one string parameter, to the view contracts.
 */
namespace AssemblyCSharp
{
	public interface IModalView : IMVCItem, IView {
		void OpenModal( string param );
	}
}
