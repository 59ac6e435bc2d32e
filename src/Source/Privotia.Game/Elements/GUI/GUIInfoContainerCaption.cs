/*
 * Caption bar using the news-caption sprite as background, with an initially empty label in the
 * given font. The label is left-aligned and exposed for callers to set its text.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIInfoContainerCaption : GUIBackgroundLayoutPanel
	{
		public GUIInfoContainerCaption (PrivotiaApplicationBase app, string name,GameFontInfo labelFont) 
		: base(app, name, AppLayoutNames.Unity_Faq_Caption , app.Resources.SpriteSheetCommon.Unity_News_Caption.Name, true,true ) {
			AddChild(Label =  new GUILabel(app, AppLayoutNames.Unity_FAQ_Caption_Label, string.Empty, labelFont));
			Label.Alignment = TextAnchor.MiddleLeft;
		}
		
		public GUILabel Label{get;private set;}
	}
}
