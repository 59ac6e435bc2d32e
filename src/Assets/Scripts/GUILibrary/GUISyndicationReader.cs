/*
 * Shows a news feed chosen from a dropdown. FillNewsItems loads the available feeds into the
 * dropdown and selects the first one. Selecting a feed hides the current list, shows a spinner and
 * starts a request, and AppSyndicationRequestDone fills the scroll list when that request
 * finishes. Only the latest request, kept in mCurrentRequest, may update the view.
 */
using UnityEngine;
using System.Linq;

namespace AssemblyCSharp
{
	public class GUISyndicationReader : GUILayoutPanel, IMVCItem
	{
		GUINewsSelectionContainer mNewsSelection;
		GUIScrollList mNewsItems;
		/// <summary>
		/// Holds the most recent request; replies to any other request are ignored.
		/// </summary>
		AppSyndicationRequest mCurrentRequest;
		GUILoadingAnimation mLoading;
		GUIImage mCaption;
		
		public GUISyndicationReader (PrivotiaApplicationBase app, string name) : base (app, name, AppLayoutNames.Unity_Container_News)
		{	
			AddChild (mNewsSelection = new GUINewsSelectionContainer (app));
			AddChild (mCaption = new GUIImage (app, AppLayoutNames.Unity_Container_News_Selection, app.Resources.SpriteSheetCommon.Unity_News_Caption.Name));
			
			mNewsSelection.OverrideMatcher = new GameCustomAnchorMatcher (new Vector2(0.0f, 0.0f));
			mCaption.OverrideMatcher = new GameStretchMatcher ();
			
			AddChild (mLoading = new GUILoadingAnimation (app, AppLayoutNames.Unity_Loading_Round_small, app.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name));
			AddChild (mNewsItems = new GUIScrollList (app, AppLayoutNames.Unity_News_Scrollarea));
			
			
			mLoading.Visible = false;
			
			mNewsSelection.NewsSelection.ItemSelected += NewsItemSelected;
			mNewsSelection.NewsSelection.InnerItem.Selected.Alignment = TextAnchor.MiddleLeft;
			

			mNewsItems.OverrideMatcher = new GameStretchMatcher();
			// The spinner shares the list's stretch matcher instance, so it covers the same area
			// as the news items.
			mLoading.OverrideMatcher = mNewsItems.OverrideMatcher;
		}


		/// <summary>
		/// Nothing fills the dropdown until this runs; calling it twice adds each handler twice, so
		/// every event would refill the list twice.
		/// </summary>
		public void Initialize ()
		{
			Game.Model.SyndicationReaderModel.RefreshSyndicationFeed += FillNewsItems;
			Game.Model.LangaugeModel.LanguageSelected += (AppLanguageInfo obj) => { FillNewsItems (); };
		}

		private void AppSyndicationRequestDone (AppSyndicationRequest data)
		{
			// A user may pick another feed before the previous reply arrives; dropping the stale
			// reply stops the older feed from overwriting the newer one.
			if (mCurrentRequest != data)
			{
				return;
			}
			
			mLoading.Visible = false;
			
			// On failure the spinner is hidden but the list stays hidden too, which leaves the
			// area empty.
			if (data.Errors != null || data.Result == null)
			{
				if (data.Errors != null)
					GameLogger.ErrorLog(data.Errors);
				else
					GameLogger.ErrorLog("null Result");

				return;
			}
			
			mNewsItems.Visible = true;
			mNewsItems.SetItems (ListItemCreator.FromSyndicationDocument (Game, data.Result), true);
		}
		
		private void NewsItemSelected (object sender, GameItemSelectedEventArgs e)
		{
			// The list is hidden before any check, so an empty or URL-less selection also leaves
			// it hidden.
			mNewsItems.Visible = false;
			
			if (e.Item == null)
				return;
				
			AppSyndicationDataObject item = e.Item.Tag as AppSyndicationDataObject;
			if (item == null || item.Url == null)
				return;
				
			mCurrentRequest = new AppSyndicationRequest (item.Url);
			mLoading.Visible = true;
			Game.Model.SyndicationReaderModel.RequestSyndication (mCurrentRequest, AppSyndicationRequestDone);

			
		}
		
		private void FillNewsItems()
		{	
			var data = Game.Model.SyndicationReaderModel.GetAvailableSyndications();
			
			var newsItems = ListItemCreator.FromStringNameables (Game, data.Cast<INameString>());
			
			mNewsSelection.NewsSelection.Items.SetItems (newsItems, true);
			// Selects and invokes index 0, so every refill or language change lands on the first
			// feed.
			mNewsSelection.NewsSelection.SelectAndInvoke (0);
		}
	}
}
