/*
 * Hosts the info side panel, which holds a call/put percentage gauge, a news reader, an FAQ page,
 * a market-directions panel and a logo, and switches between the FAQ and the gauge as the selected
 * asset changes. The constructor builds the children with the FAQ showing. Initialize must then be
 * called to hook asset selection and to load the logo, and after that AssetSelected sets which
 * children are visible on each change.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIInfoContainer : GUILayoutPanel, IMVCItem
	{
		public GUIInfoContainer (PrivotiaApplicationBase app) : base (app, AppLayoutNames.Unity_Container_Info)
		{
			GameRelativeDistanceMatcher m = new GameRelativeDistanceMatcher (app.ResourceManager);
			m.FillSide = true;
			DefaultMatcher = m;

			AddChild (TradersChoice = new GUITradersChoice(app, AppLayoutNames.Unity_Container_Traders_Choice));
			AddChild (SyndicationReader = new GUISyndicationReader (app, AppLayoutNames.Unity_Container_News));
			AddChild (Faq = new GUIFaqLayout (app));
			AddChild (WidgetCalendar = new GUIMarketTrends (app, AppLayoutNames.Unity_Container_Market_Directions));
			AddChild (Logo = new GUIImage (app, AppLayoutNames.Unity_Image_Logo, null));
			// Start in the same no-asset state that AssetSelected falls back to; the news reader
			// and logo keep the visibility they are created with.
			Faq.Visible = true;
			TradersChoice.Visible = false;
			WidgetCalendar.Visible = false;
		}
		
		public GUIImage Logo { get; private set; }
		
		public GUITradersChoice TradersChoice { get; private set; }
		public GUISyndicationReader SyndicationReader { get; private set; }
		public GUIMarketTrends WidgetCalendar { get; private set; }
		
		public GUIFaqLayout Faq;
		
		public void Initialize ()
		{
			Game.Model.AssetSelectionModel.AssetSelectionChanged += AssetSelected;

			Logo.DrawableName = Game.Model.GetSideLogoDrawable ();
			Logo.SetWrap (true);
		}
		
		void AssetSelected (AssetSelectionModelItemData obj)
		{
			// Any missing link (no event data, no data, or no tradersChoice value) returns the
			// panel to the FAQ view.
			if (obj == null || obj.Data == null || !obj.Data.tradersChoice.HasValue)
			{
				TradersChoice.Visible = false;
				WidgetCalendar.Visible = false;
				Faq.Visible = true;
				return;
			}
			
			TradersChoice.Visible = true;
			
			// When ShowCandle is off, the panel is left as it was, which is hidden after the
			// constructor or after a fallback.
			if (Game.Model.Config.ShowCandle)
			{
				WidgetCalendar.Visible = true;
			}
			
			Faq.Visible = false;
			
			TradersChoice.SetCallPercent ((int)obj.Data.tradersChoice.Value);
		}
	}
}
