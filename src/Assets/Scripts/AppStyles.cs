/*
 * Builds shared GUI styles once from an application's resources; UserPopupFieldStyle pairs the
 * OpenAccount field image with DefaultLoginFieldFont, so resources must already be loaded.
 */
namespace AssemblyCSharp
{
	public class AppStyles
	{
		public AppStyles (PrivotiaApplicationBase app)
		{
			UserPopupFieldStyle = new AppGUIStyle (
				null,
				app.Resources.SpriteSheetCommon.Unity_Image_OpenAccount_Field.Name,
				app.Resources.DefaultLoginFieldFont);
		}

		public AppGUIStyle UserPopupFieldStyle { get; private set; }
	}
}
