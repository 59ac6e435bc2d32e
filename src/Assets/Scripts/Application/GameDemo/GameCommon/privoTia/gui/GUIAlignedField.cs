/*
 * Aligned row whose inner control is a GUIField in AlignedFieldFont, drawn over the sprite sheet's
 * regular field image.
 */
namespace AssemblyCSharp
{
	public class GUIAlignedField : GUIAlingedComponent<GUIField>
	{
		public GUIAlignedField(
			PrivotiaApplicationBase app,
			string name,
			string captionTerm) : 
			base(app, name, captionTerm)
		{

		}

		public override GUIField CreateComponent(string name)
		{
			return new GUIField(Game, name, Game.Resources.AlignedFieldFont)
			{
				BackgroundDrawableName = Game.Resources.SpriteSheetCommon.Unity_Field_Regular.Name
			};
		}
	}
}
