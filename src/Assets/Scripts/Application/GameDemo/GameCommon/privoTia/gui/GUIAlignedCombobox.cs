/*
 * Aligned caption-and-control row whose inner control is GUICombobox's default white combobox,
 * with the caret of its selected text set to black.
 */
namespace AssemblyCSharp
{
	public class GUIAlignedCombobox : GUIAlingedComponent<GUICombobox>
	{
		public GUIAlignedCombobox(
			PrivotiaApplicationBase app,
			string name,
			string captionTerm) : 
			base(app, name, captionTerm)
		{

		}

		public override GUICombobox CreateComponent(string name)
		{
			GUICombobox box = GUICombobox.CreateDefaultWhite(Game, name);
			
			box.InnerItem.Selected.SetCaretColor(UnityEngine.Color.black);
			
			return box;
		}
	}
}
