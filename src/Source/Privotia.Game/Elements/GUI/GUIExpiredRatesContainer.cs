/*
 * Paged list of expired rates with a filter selection, captions and a loading indicator.
 * RequestData asks Game.Model.GetExpiredRates for mTakeCount rows, starting at offset mCount.
 * RateResult appends them and adds the loading item back at the end when the page was full.
 * Scrolling to the last item then requests the next page. A filter requery, Refresh, or a
 * "Canceled" position refresh followed by a 3-second wait resets mCount to 0, so the next result
 * replaces the list. Only the response to the latest request is accepted, matched by its operation
 * handle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace AssemblyCSharp
{
	public class GUIExpiredRatesContainer : GUILayoutPanel
	{
		private GUIExpiredPositionSelection mSelection;
		private object mOperationHandle;
		private GUILoadingAnimation mLoading;

		/// <summary>
		/// Page size. A page that returns at least this many rows is taken to mean more may follow.
		/// </summary>
		private int mTakeCount = 20;
		/// <summary>
		/// Rows already loaded, used as the offset for the next request. When it is 0 the next
		/// result clears the list instead of appending.
		/// </summary>
		private int mCount;
		private bool mCanceled;
		/// <summary>
		/// Time.time when the "Canceled" notice arrived; Update reloads once more than
		/// mTimeToCancel seconds have passed since then.
		/// </summary>
		private float mTimeCanceled;
		private float mTimeToCancel = 3f;
        /// <summary>
        /// Set by RateResult from whether the last page was full; LastVisible fetches only while it
        /// is true.
        /// </summary>
        private bool mHasNext;		 

		public GUIExpiredRatesContainer  (PrivotiaApplicationBase app, string name, bool isMainScreen) 
			: this(app, name, AppLayoutNames.Unity_Container_Expired_Rates,isMainScreen) {
                
            }

		public GUIExpiredRatesContainer  (PrivotiaApplicationBase app, string name, string layoutName, bool isMainScreen)
            :base(app, name, layoutName)
        {	
			IsMain = isMainScreen;
			// The main-screen variant uses different layout names for the scroll list and
			// captions.
			AddChild(mScrollListItems =  new GUIScrollList(app, IsMain ? AppLayoutNames.Unity_Scrollarea : AppLayoutNames.Unity_ScrollList_Positions));
			AddChild(mCaptionContainer =  new GUICaptionContainer(app, IsMain ? AppLayoutNames.Unity_Expired_Captions : AppLayoutNames.Unity_Captions, new string[]{}));
			
			mScrollListItems.OverrideMatcher = new AppDeskMatcher(new GameCustomAnchorMatcher(new Vector2(0f,0f)),new GameCustomAnchorMatcher(new Vector2(0f,0f)),
			                                                      new GameCustomAnchorMatcher(new Vector2(1f,1f)),new GameCustomAnchorMatcher(new Vector2(1f,1f)));
			mCaptionContainer.OverrideMatcher = new AppDeskMatcher(new GameCustomAnchorMatcher(new Vector2(0f,0f)),new GameCustomAnchorMatcher(new Vector2(0f,0f)),
			                                                      new GameCustomAnchorMatcher(new Vector2(1f,1f)),new GameCustomAnchorMatcher(new Vector2(1f,1f)));
			AddChild(mSelection = new GUIExpiredPositionSelection(app, AppLayoutNames.Unity_Combo_Container_expired));												
			mSelection.OverrideMatcher = new GameRelativeDistanceMatcher(app.ResourceManager);
			mLoading = new GUILoadingAnimation(Game, string.Empty, Game.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name);
		
			mCaptionContainer.Visible = true;
			// Caption keys for the four columns, laid out with the expired-captions layout.
			mCaptionContainer.ResetValues(new List<string>{"asset", "expiryDate", "expiryRate", "MainScreenExpiryChart"}, AppLayoutNames.Unity_Expired_Captions);
			
			//events
			
			mSelection.Requery += OnRequery;
			mScrollListItems.LastItemVisible += LastVisible;
			mScrollListItems.OnItemSelected += ListItemSelected;
			app.Model.Connection.OnPositionDataRefresh += OnPositionDataRefresh;	
        }

		private void OnRequery()
		{
			mCount = 0;
			RequestData();
		}
		
		void OnPositionDataRefresh (object sender, EventArgs e)
		{
			// Only a SimpleEventArgs whose Arg is "Canceled" counts. The reload is deferred to
			// Update rather than done here.
			if( e is SimpleEventArgs && ((SimpleEventArgs)e).Arg == "Canceled")
			{
				mTimeCanceled = Time.time;
				mCanceled = true;
			}
		}
		
		public override void OnLayout (Rect newPosition)
		{			
			base.OnLayout (newPosition);
			
			// After base layout the caption row's left edge is moved to match the scroll list, so
			// the columns line up.
			var temp = mCaptionContainer.Position;
			temp.xMin = mScrollListItems.Position.xMin;
			mCaptionContainer.Position = temp;
		}

		public bool IsMain{get;set;}
		public GUIScrollList mScrollListItems{get;private set;}
		public GUICaptionContainer mCaptionContainer{get;private set;}

		protected override void Update ()
		{			
			base.Update ();
			
			// For example, a cancel at t=10 s triggers the reload on the first Update where
			// Time.time exceeds 13 s.
			if(mCanceled && Time.time - mTimeCanceled > mTimeToCancel)
			{
				mCanceled = false;
				mCount = 0;
				RequestData();
			}
		}

		void ListItemSelected (object sender, GameItemSelectedEventArgs args)
		{
      GameLogger.DebugLog("item selected");

			if(args.Item is IScrollListCollapseItem)
			{
				int indexToCollapse = ((IScrollListCollapseItem)args.Item).CollapseIndex;
				
				// A CollapseIndex of -1 means the item has nothing to collapse.
				if(indexToCollapse != -1)
				{
        	GameLogger.DebugLog("collapse called");
      		mScrollListItems.ToogleCollapse(indexToCollapse);
				}
			}
		}

		void LastVisible ()
		{
			if(mHasNext)
			{
				RequestData();
			}
		}

		public void AlignCenter()
		{
			mSelection.AlignCenter();
		}

		/// <summary>
		/// Leaves the loading animation as the only item while the first page is fetched.
		/// </summary>
		void ClearList()
		{
			mScrollListItems.Clear();
			mLoading.RequestLayout();
			mScrollListItems.AddItem(mLoading);
			mScrollListItems.RequestLayout();
			
		}
		
		public void RequestData()
		{
			if(mCount == 0)
			{
				ClearList();
			}
			
			// With no date chosen, the request uses today's UTC date at midnight.
			DateTime? fromDate = mSelection.From.Selection;

      if(!fromDate.HasValue)
			{
          fromDate = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
      }
			
			// Stays null when nothing is selected. It becomes 0 when the selected item's Tag is
			// not an AppPlatformAssetData.
			int? asset = null;
			
			var temp = mSelection.Asset.SelectedItem;
			
			if(temp != null)
			{
				var temp2 = temp.Tag as AppPlatformAssetData;
				
				if(temp2 != null)
				{
					asset = (int)temp2.id.Value;
				}
				else
				{
					asset = 0;
				}
			}
			
			// Each request replaces the stored handle, so a reply to an earlier request is ignored
			// by RateResult.
			mOperationHandle = Game.Model.GetExpiredRates(mCount, mTakeCount,  fromDate, asset, RateResult);
		}
	
		private  void RateResult(ExpiredRatesEventArgs args)
		{
			if(!object.ReferenceEquals(mOperationHandle, args.Action))
			{
				return;				
			}
			
			mOperationHandle = null;
			
			// On the first page the list, which holds only the loading item, is cleared. On later
			// pages the last item is removed, which is the loading item the previous full page
			// appended.
			if(mCount == 0)
			{
				mScrollListItems.Clear();
			} 
			else 
			if(mScrollListItems.Count > 0)
			{
				mScrollListItems.RemoveAt(mScrollListItems.Count - 1);
			}
							
			if(args.Data != null)
			{	int oldCount = mScrollListItems.Count; 
			// On the main screen every created expired-rate row is switched to its main-view form
			// before being added.
			var list = CreateExpiredRatesList(args.Data, mScrollListItems);
			if(IsMain){
			foreach(var item in list)
			{
				if(item is GUIExpiredRateListItem){
				((GUIExpiredRateListItem)item).DeclareAsMainView();
				}

			}
          }
				mScrollListItems.AddItems(list);
				// oldCount is reused here as the number of rows received in this page, counted by
				// copying args.Data into a list. For example, with mCount=20 and 20 rows back,
				// mCount becomes 40, the loading item is re-added and mHasNext is true. With 7
				// rows back, mCount becomes 27 and mHasNext is false.
				oldCount = new List<AppExpiredRatesInnerObject>(args.Data).Count;
				mCount += oldCount;
				
				if(oldCount >= mTakeCount)
				{
					mLoading.RequestLayout();
					mScrollListItems.AddItem(mLoading);
                    mHasNext = true;
				}
                else
                {
                    mHasNext = false;
                }
			}
			
			// These run even when args.Data is null. In that case mHasNext keeps its previous
			// value and no loading item is re-added.
			mScrollListItems.Visible = true;
			mScrollListItems.RequestLayout();
			mScrollListItems.ResetLastItemEvent();
		}
		
		private List<GUIComponent> CreateExpiredRatesList (
			IEnumerable<AppExpiredRatesInnerObject> rates, GUIScrollList parentList)
		{
		    return ListItemCreator.FromExpiredRates(Game, rates, parentList);
		}

		/// <summary>
		/// Same as a filter requery: restarts from offset 0.
		/// </summary>
		public void Refresh()
		{
			OnRequery();
		}
	}
}
