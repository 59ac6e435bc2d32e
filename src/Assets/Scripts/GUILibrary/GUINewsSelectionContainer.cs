/*
 * Lays out the news header: a white dropdown whose selected-item text uses the syndication source
 * font, beside a left-aligned caption.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUINewsSelectionContainer : GUILayoutPanel
	{
		public GUINewsSelectionContainer (PrivotiaApplicationBase app) : base (app, AppLayoutNames.Unity_Container_News_Selection)
		{
			AddChild (NewsSelection = GUICombobox.CreateDefaultWhite (app, AppLayoutNames.Unity_Dropdown));

			NewsSelection.InnerItem.Selected.SetFontInfo (app.Resources.SyndicationSourceFont);
			
			AddChild (mCaption = new GUILabel (app, AppLayoutNames.Unity_News_Caption_Label, string.Empty, app.Resources.NewsContainerCaptionFont));
			mCaption.Alignment = TextAnchor.MiddleLeft;
			mCaption.SetResourceText ("NewsOnnTextFeed");
		}

		/// <summary>
		/// Exposed so the reader panel can subscribe to selections and fill the dropdown's items.
		/// </summary>
		public GUICombobox NewsSelection { get; private set; }
		private GUILabel mCaption;
	}
}
