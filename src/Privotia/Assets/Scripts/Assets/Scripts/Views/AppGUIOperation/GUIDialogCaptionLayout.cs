/*
 * A dialog caption bar with a left-aligned title and a close button. The title can be set as
 * literal text or from a resource term, and can be restyled with another font. The owning dialog
 * subscribes to CloseButton itself.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	// The caption row of a dialog: its title and the X that closes it.
	public class GUIDialogCaptionLayout : GUILayoutPanel
	{
		private GUILabel mCaption;

		public GUIButton CloseButton { get; private set; }

		/// <summary>
		/// A null name becomes an empty string before it reaches the base panel.
		/// </summary>
		public GUIDialogCaptionLayout(PrivotiaApplicationBase app, string name)
			: base(app, name ?? string.Empty, AppLayoutNames.Unity_Layout_Caption)
		{
			AddChild(mCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.DialogCaptionLayputFont));
			mCaption.Alignment = TextAnchor.MiddleLeft;
			AddChild(CloseButton = new GUIButton(app, AppLayoutNames.Unity_Image_IconX, app.Resources.SpriteSheetCommon.Unity_Image_IconX.Name));
		}

		public void SetText(string text)
		{
			mCaption.Text = text;
		}

		public void SetCaptionTerm(string term)
		{
			mCaption.SetResourceText(term);
		}

		public void SetFontInfo(GameFontInfo info)
		{
			mCaption.SetFontInfo(info);
		}
	}
}
