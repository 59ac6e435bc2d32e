/*
 * Builds a captioned panel that holds an inner calendar in widget mode, laid out by proportional
 * stretching.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIMarketTrends : GUILayoutPanel
	{
		public GUIMarketTrends (PrivotiaApplicationBase app, string name) 
			: base (app, name, AppLayoutNames.Unity_Container_Market_Directions)
		{
			DefaultMatcher = new GameProportionalStrechLayoutMatcher ();

			AddChild (mCaption = new GUILabel (app, AppLayoutNames.Unity_News_Caption_Label, string.Empty, app.Resources.TradersChoiceCaptionFont));
			AddChild (mCaptionBack = new GUIImage (app, AppLayoutNames.Unity_News_Caption_BG, app.Resources.SpriteSheetCommon.Unity_News_Caption.Name));
			mCaption.SetResourceText ("MarketDirectionsCaption");
			mCaption.Alignment = TextAnchor.MiddleLeft;
			
			AddChild (mCalendar = new GUICalendar (app, AppLayoutNames.Unity_Inner_Calendar, null));
			
			
			mCalendar.IsWidgetCalendar = true;
 
			// These override the default matcher for the caption pair: the text is anchored at the
			// (0, 0) corner, while its background image stretches over the caption area.
			mCaption.OverrideMatcher = new GameCustomAnchorMatcher (new Vector2 (0.0f, 0.0f));
			mCaptionBack.OverrideMatcher = new GameStretchMatcher ();
		}

		GUICalendar mCalendar;
		GUILabel mCaption;
		GUIImage mCaptionBack;
	}
}
