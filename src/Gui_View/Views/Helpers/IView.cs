namespace AssemblyCSharp
{
	// A view that opens and closes (GUIUserPopup implements Open/Close as IViewBase members of its ILoginView).
	public interface IView : IViewBase
	{
	}
}
