using UnityEngine;

namespace AssemblyCSharp
{
	// The "edit" link of a form: the edit icon and the text.
	public class GUIEditButton : GUIIconButtonItem
	{
		public GUIEditButton(PrivotiaApplicationBase app, string name)
			: base(app, name, app.Resources.SpriteSheetCommon.Unity_Icon_Edit.Name)
		{
			SetTextResources("edit");
		}

		/// <summary>
		/// Both setters touch only the label; the edit icon is unaffected.
		/// </summary>
		public void SetFontInfo(GameFontInfo info)
		{
			Label.SetFontInfo(info);
		}

		public void SetAlignment(TextAnchor anchor)
		{
			Label.Alignment = anchor;
		}
	}
}
