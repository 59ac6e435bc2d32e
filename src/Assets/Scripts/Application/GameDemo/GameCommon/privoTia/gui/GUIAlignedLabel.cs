/*
 * Aligned row whose inner control is a plain label in AlignedLabelFont.
 */
namespace AssemblyCSharp
{
	using UnityEngine;

	public class GUIAlignedLabel : GUIAlingedComponent<GUILabel>
	{
		public GUIAlignedLabel(
			PrivotiaApplicationBase app,
			string name,
			string captionTerm,
			string layoutName) :
			this(app, name, captionTerm)
		{
			// The base constructor has already added every child, so the separator and error label
			// can be removed before the row switches to the given layout.
			RemoveChild(mSeprator);
			RemoveChild(mError);
			ChangeLayout(layoutName);
		}

		public GUIAlignedLabel(
			PrivotiaApplicationBase app,
			string name,
			string captionTerm) : 
			base(app, name, captionTerm)
		{

		}

		public override GUILabel CreateComponent(string name)
		{
			return new GUILabel(Game, name, string.Empty, Game.Resources.AlignedLabelFont);
		}
	}
}
