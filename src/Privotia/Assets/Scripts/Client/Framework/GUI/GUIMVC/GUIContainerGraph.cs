/*
 * Price chart panel that turns an AppGraphDataRequest into a history fetch and draws it as a line,
 * candle or bar display over a shared grid, then keeps a streaming asset updating it each frame.
 * SetAsset is the entry point: it tears down the previous asset, marks and displays, rewrites the
 * request with the current view type and candle parameter, and hands it to the graph data model
 * with DataAvailable as the callback. DataAvailable drops stale responses, retries errors a
 * limited number of times, fits the rate axis to the data and starts streaming. The time and view
 * selectors feed SetViewTime and viewSelected, which re-request through RequestData.
 */
using System; 
using System.Collections.Generic; 
using UnityEngine;
using System.Linq;

namespace AssemblyCSharp
{
	public class GUIContainerGraph : GUIBackgroundLayoutPanel, IMVCItem
	{
		public event Action GraphDataAvailable;
		public event Action GraphDataNull;
		public event Action GraphRefreshStart;
		public event Action OnAssetDroped;
		
		public GUIGraphView GraphView{
			get;
			private set;
		}
		
		public bool AddMark { get; set; }
		public bool Streaming { get; set; }
		
		public bool AdjustTime { get; set; }
		
		public int Divisions { get; set; }
		
		GameStreamingAsset mAsset;
		AppPlatformAssetData mAssetData;
		GUIGraphGridDrawer mGridDrawer;
		GUIRateLabel mDataLabel;
		AppGraphDataRequest mCurrentRequest;
		GUIMultiSelect mTimeSelection;
		GUIMultiSelect mViewSelection;
		/// <summary>
		/// Starts empty; SetTimeSelection replaces it with one button per configured time option.
		/// </summary>
		IGUIMultiSelectItem[] mSelectionItems = new IGUIMultiSelectItem[0];
		IGUIMultiSelectItem[] mViewItems = new IGUIMultiSelectItem[3];
		/// <summary>
		/// Maps button name to view span in milliseconds; mCandleParams below maps the same names
		/// to candle size codes, and SetTimeSelection refills both together.
		/// </summary>
		Dictionary<string, long> mTimeSelections = new Dictionary<string, long> ();
		string mCurrentGame;
		TimeSpan mViewTime = new TimeSpan (0, 60, 0);
		/// <summary>
		/// Counts consecutive failed responses; when it reaches mTotalAttempts (5), DataAvailable
		/// gives up, so one request is sent at most five times in a row.
		/// </summary>
		int mAttempt;
		/// <summary>
		/// Current view type, matching the view button ids "Regular", "Candle" and "Bar".
		/// </summary>
		string mRequestType = "Regular";
		int mTotalAttempts = 5;
		GUIBarGraphDisplay mBarDisplay;
		GUICandleGraphDisplay mCandleDisplay;
		GUILineGraphDisplay mLineDisplay;
		Dictionary<string,string> mCandleParams = new Dictionary<string, string>();
		
		public GUIContainerGraph (PrivotiaApplicationBase app, string name, bool isMain, bool round) : 
			base (app, name, AppLayoutNames.Unity_Layout_Graph_View, null)
		{
			AddMark = true;
			
			mIsMain = isMain;
			// The main graph gets 10 grid divisions and no background; a secondary graph gets the
			// graph background and 4 divisions.
			if(isMain){
				Divisions = 10;
			}else{
				SetBackground (app.Resources.SpriteSheetCommon.Unity_Graph_Background.Name, false, false, AppLayoutNames.Unity_GraphBinary);
				Divisions = 4;
			}
			
			Streaming = true;
			GraphView = new GUIGraphView (app, AppLayoutNames.Unity_GraphBinary);
			
			mBarDisplay = new GUIBarGraphDisplay(app, app.Resources.LineMaterial.Name, app.Resources.SpriteSheetCommon.Unity_Candle_Red.Name, app.Resources.SpriteSheetCommon.Unity_Candle_Green.Name, app.Resources.CandleGraphThickness, isMain);
			mCandleDisplay = new GUICandleGraphDisplay(app, app.Resources.LineMaterial.Name, app.Resources.SpriteSheetCommon.Unity_Candle_Red.Name, app.Resources.SpriteSheetCommon.Unity_Candle_Green.Name, app.Resources.CandleGraphThickness, isMain);
			GUILineGraphDisplay lineDisplay = new GUILineGraphDisplay (app, app.Resources.LineMaterial.Name, app.Resources.SpriteSheetCommon.Unity_Graph_Line.Name, app.Resources.SpriteSheetCommon.Unity_Graph_Gradient.Name, app.Resources.GraphThickness, isMain, isMain);
			// One grid drawer is shared by all three displays, so grid settings changed later
			// apply to whichever display is active.
			GUISimpleGridDisplay gridDrawer = new GUISimpleGridDisplay (app, 
			                                                            app.Resources.SpriteSheetCommon.Unity_Graph_grid.Name, 
			                                                            app.Resources.SpriteSheetCommon.Unity_Graph_grid_Vertical.Name, 
			                                                            app.Resources.SpriteSheetCommon.Unity_Graph_Big_Grid_Hor.Name, 
			                                                            app.Resources.SpriteSheetCommon.Unity_Graph_Big_Grid_Vert.Name, 
			                                                            app.Resources.SpriteSheetCommon.Unity_Graph_grid_white.Name, 
			                                                            app.Resources.SpriteSheetCommon.Unity_Graph_grid_Vertical_white.Name, 
			                                                            app.Resources.SpriteSheetCommon.Unity_Graph_Pips.Name, 
			                                                            app.Resources.GridLineColor, 
			                                                            app.Resources.GridDivisionColor, round, isMain);
			
			if (mIsMain) {
				gridDrawer.FontInfo = app.Resources.GraphGridFontMain;
			} else {
				gridDrawer.FontInfo = app.Resources.GraphGridFont;
			}
			
			gridDrawer.TimeFormat = "HH:mm";
			gridDrawer.PixelWidthX = 2;
			gridDrawer.PixelWidthY = 2;
			// Only the main graph draws inner grid lines; the 0 here also makes DataAvailable set
			// GridRateSkip to 0 instead of dividing by it.
			if (isMain) {
				gridDrawer.InnerDivisionsX = 4;
				gridDrawer.InnerDivisionsY = 4;
			} else {
				gridDrawer.InnerDivisionsX = 0;
				gridDrawer.InnerDivisionsY = 0;
			}
			gridDrawer.InnerPixelWidthX = 2;
			gridDrawer.InnerPixelWidthY = 2;
			lineDisplay.GridDrawer = gridDrawer;
			mCandleDisplay.GridDrawer = gridDrawer;
			mBarDisplay.GridDrawer = gridDrawer;
			mGridDrawer = gridDrawer;
			mLineDisplay = lineDisplay;
			
			// Starts on the line display with a 60-minute window and a 0 to 0.2 rate range, which
			// DataAvailable overwrites once data arrives.
			GraphView.SetDisplay (lineDisplay);
			GraphView.DisplayTime = mViewTime;
			GraphView.MinViewRate = new decimal (0);
			GraphView.MaxViewRate = new decimal (0.2);
			
			gridDrawer.TailDigits = 3;
			gridDrawer.GridTimeSkip = new TimeSpan (0, 10, 0);
			
			mDataLabel = new GUIRateLabel (app, string.Empty, string.Empty, app.Resources.GraphPipFont, app.Resources.GraphPipFont.Size);
			mDataLabel.WordWrap = false;
			
			mDataLabel.CurrencyBackgroundDrawableUp = app.Resources.SpriteSheetCommon.Unity_Green_AssetArrow.Name;
			mDataLabel.CurrencyBackgroundDrawableGrey = app.Resources.SpriteSheetCommon.Unity_Grey_AssetArrow.Name;
			mDataLabel.CurrencyBackgroundDrawableDown = app.Resources.SpriteSheetCommon.Unity_Red_AssetArrow.Name;
			
			AddChild (GraphView);			
			
			
			mViewItems[0] = new ButtonMultiSelectItem ("Regular", app.Resources.SpriteSheetCommon.Unity_Button_Graph.Name, app.Resources.SpriteSheetCommon.Unity_Button_Graph_Active.Name);
			mViewItems[1] = new ButtonMultiSelectItem ("Candle", app.Resources.SpriteSheetCommon.Unity_Button_Candles.Name, app.Resources.SpriteSheetCommon.Unity_Button_Candles_Active.Name);
			mViewItems[2] = new ButtonMultiSelectItem ("Bar", app.Resources.SpriteSheetCommon.Unity_Button_GraphBar.Name, app.Resources.SpriteSheetCommon.Unity_Button_GraphBar_Active.Name);
			
			AddChild (mTimeSelection = new GUIMultiSelect (app, AppLayoutNames.Unity_Multiselect_Time, mSelectionItems));
			mViewSelection = new GUIMultiSelect (app, AppLayoutNames.Unity_Multiselect_View, mViewItems);
			
			// The bar view button exists but is hidden, so only line and candle can be picked.
			mViewSelection.GetItem ("Bar").Visible = false;
			
			// The view selector is shown only on the main graph when candles are enabled in
			// config; if the connection is not initialized yet, Initialize adds it later from
			// OnInitialized.
			if (isMain) {		
				if (Game.Model.Connection.IsInitilzied) {
					if (Game.Model.Config.ShowCandle) {
						AddChild (mViewSelection);
					}
				}
			}
			SetViewTime (mViewTime, false);
			mTimeSelection.OnItemSelected += timeSelected;
			mViewSelection.OnItemSelected += viewSelected;
			// viewSelected returns at once when the selected id equals mRequestType, and "Regular"
			// is already the initial type.
			mViewSelection.SelectAndInvoke (0);
		}

		public void SetLayout (string layoutName)
		{
			ChangeLayout(layoutName);
		}
		
		public bool DisplayMultiSelect {
			get { return mTimeSelection.Visible; }
			set { mTimeSelection.Visible = value; }
		}
		
		/// <summary>
		/// Swaps the display for the chosen view type, rebuilds the time buttons for that type and
		/// re-requests data; picking the current type again does nothing.
		/// </summary>
		void viewSelected (object sender, MultiSelectItemSelectedEventArgs e)
		{
			if (mRequestType == e.Id)
				return;
			mRequestType = e.Id;
			// Zeroing mViewTime keeps SetViewTime, called from SetTimeSelection, from skipping the
			// first option's span as unchanged.
			mViewTime = TimeSpan.Zero;
			if (mRequestType == null)
				mRequestType = "Regular";
			if (mRequestType == "Regular") {
				GraphView.SetDisplay (mLineDisplay);
			} else if (mRequestType == "Candle") {
				GraphView.SetDisplay (mCandleDisplay);
			} else if (mRequestType == "Bar") {
				GraphView.SetDisplay (mBarDisplay);
			}
			SetTimeSelection ();
			RequestData ();
		}

		void timeSelected (object sender, MultiSelectItemSelectedEventArgs e)
		{
			// Time picks are ignored while the time selector is hidden, and so is a null id.
			if (!mTimeSelection.Visible)
				return;
			if (e.Id == null)
				return;
			SelectTime (e.Id);
		}
		
		public TimeSpan DisplayTime {
			get { return GraphView.DisplayTime; }
			set { GraphView.DisplayTime = value; 
				// Grid spacing follows the window: 60 minutes with 10 divisions gives a grid line
				// every 6 minutes.
				mGridDrawer.GridTimeSkip = TimeSpan.FromMinutes (value.TotalMinutes/ (float)Divisions);}
		}
		
		/// <summary>
		/// Re-sends the current request with the current view type and candle parameter, and does
		/// nothing without a current request. Any type other than Candle or Bar is reset to Regular
		/// with a null parameter.
		/// </summary>
		void RequestData ()
		{
			string param = null;
		
			if (mCurrentRequest == null)
				return;
			if (mRequestType == "Candle") {
				param = GetCandleParam ();
			} else if (mRequestType == "Bar") {
				param = GetBarParam ();
			} else
				mRequestType = "Regular";
			
			AppGraphDataRequest request = new AppGraphDataRequest (mCurrentRequest.GameId, mCurrentRequest.Data, mCurrentRequest.Option, mRequestType, param);
			
			SetAsset (request);
		}

		/// <summary>
		/// Changes the visible window and grid spacing, optionally re-requesting; an equal span is
		/// skipped entirely. Daily candles use 6 divisions, otherwise main uses 10 and secondary 4,
		/// e.g. 4 hours on a secondary graph gives a grid line every hour.
		/// </summary>
		void SetViewTime (TimeSpan span, bool doRequest)
		{
			if (span == mViewTime)
				return;
			mViewTime = span;
			GraphView.DisplayTime = span;
			
			if(GraphView.Display is GUICandleGraphDisplay && GetCandleParam() == "d") {
				Divisions = 6;
			} else if(mIsMain){
				Divisions = 10;
			}else{
				SetBackground (Game.Resources.SpriteSheetCommon.Unity_Graph_Background.Name, false, false, AppLayoutNames.Unity_GraphBinary);
				Divisions = 4;
			}
			
			TimeSpan gridSkip = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / Divisions);
			
			mGridDrawer.GridTimeSkip = gridSkip;
			// doRequest is false when DataAvailable fits the window to the received data, so
			// fitting does not trigger another fetch.
			if (mCurrentRequest != null && doRequest)
				RequestData ();
		}
		
		public void Initialize ()
		{
			Game.Model.Connection.OnInitialized += (object sender, EventArgs e) => {
				if (mIsMain) {
					if (Game.Model.Config.ShowCandle) {
						AddChild (mViewSelection);
					}
				}
			};
		}
		
		/// <summary>
		/// Maps the selected time button to its candle size code, using "h" when there is no
		/// selection or no entry, sets the candle width, and stretches the display window by a
		/// per-size factor. E.g. with a 60-minute mViewTime, "h" shows 60 / 0.7869 ≈ 76.2 minutes
		/// and "d" shows 60 / 0.4426 ≈ 135.6 minutes, while the minute sizes keep 60. An
		/// unrecognized code changes nothing but is still returned.
		/// </summary>
		private string GetCandleParam ()
		{
			string param = null;
			if (mTimeSelection.SelectedItem != null) {
				mCandleParams.TryGetValue (mTimeSelection.SelectedItem, out param);
			}
			if (param == null)
				param = "h";
			
			if (param == "m") {
				mCandleDisplay.CandleSize = TimeSpan.FromMinutes (1);
				GraphView.DisplayTime = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / 1d);
			} else if (param == "5m") {
				mCandleDisplay.CandleSize = TimeSpan.FromMinutes (5);
				GraphView.DisplayTime = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / 1d);
			} else if (param == "15m") {
				mCandleDisplay.CandleSize = TimeSpan.FromMinutes (15);
				GraphView.DisplayTime = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / 1d);
			} else if (param == "30m") {
				mCandleDisplay.CandleSize = TimeSpan.FromMinutes (30);
				
				GraphView.DisplayTime = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / 1d);
			} else if (param == "h") {
				mCandleDisplay.CandleSize = TimeSpan.FromHours (1);
				
				GraphView.DisplayTime = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / 0.7869);
			} else if (param == "4hour") {
				mCandleDisplay.CandleSize = TimeSpan.FromHours (4);
				
				GraphView.DisplayTime = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / 0.7869);
			} else if (param == "d") {
				mCandleDisplay.CandleSize = TimeSpan.FromDays (1);
				
				GraphView.DisplayTime = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / 0.4426);
			} else if (param == "week") {
				mCandleDisplay.CandleSize = TimeSpan.FromDays (7);
				
				GraphView.DisplayTime = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / 0.4426);
			} else if (param == "month") {
				mCandleDisplay.CandleSize = TimeSpan.FromDays (30);
				GraphView.DisplayTime = TimeSpan.FromMilliseconds (mViewTime.TotalMilliseconds / 0.4426);
			}		
		
			return param;
		
		}

		/// <summary>
		/// Always returns null, so bar requests carry no parameter.
		/// </summary>
		private string GetBarParam ()
		{
			string result = null;
			return result;
		}

		private void DataAvailable (AppGraphDataRequest req)
		{	
			// Only the response to the current request is used; a late reply to a replaced request
			// is logged and dropped.
			if (mCurrentRequest != req) {
				GameLogger.ErrorLog ("faild on duplicate");
				return;	
			}
			
			if (req.Error != null) {
				mAttempt++;
				if (mAttempt >= mTotalAttempts) {
					GameLogger.ErrorLog ("faild on attempt");
				
					mAttempt = 0;
					mCurrentRequest = null;
					return;
				}
					
				// mCurrentRequest is cleared before SetAsset, so the retry is not compared with
				// the request it repeats and dropped as a match.
				AppGraphDataRequest redo = new AppGraphDataRequest (mCurrentRequest.GameId, mCurrentRequest.Data, mCurrentRequest.Option, mCurrentRequest.RequestType, mCurrentRequest.RequestParams);
				mCurrentRequest = null;
				SetAsset (redo);
				GameLogger.ErrorLog ("reattempt");
		
				return;
			}
				
			// A successful response resets the retry count.
			mAttempt = 0;
		
			AppGraphData graphData = req.Result;
		
		
			GameLogger.DebugLog ("graph", "data available");
			if (graphData == null || graphData.Request == null || graphData.GraphHistory == null) {
				GameLogger.ErrorLog ("faild on null");
				if (GraphDataNull != null)
					GraphDataNull ();
				return;
			}
	
			GraphView.Clear ();
	
			decimal min;
			decimal max;
			// min and max span the whole history and drive both the rate axis and the grid spacing
			// below.
			graphData.GraphHistory.GetMinMax (TimeSpan.MaxValue, out min, out max);
				
			GraphView.SetGraphData (graphData.GraphHistory);
			// With AdjustTime the window is fitted to the data's total span and pinned to its last
			// point, without a new request; an exception here is logged and the rest of the update
			// carries on.
			if (this.AdjustTime) {
				try {
					
					TimeSpan totalTime = graphData.GraphHistory.TotalTime ();
					SetViewTime (totalTime, false);
					GraphView.OverrideEndDate = graphData.GraphHistory.LastPoint ().Time;
				} catch (Exception e) {
					GameLogger.ErrorLog (e.Message);
				}
			}
	
			decimal rate = 0;
			if (mAssetData != null && mAssetData.rate != null)
				rate = mAssetData.rate.Value;
		
			// If the history left min or max at the constant it is compared with, the asset's
			// latest rate takes its place, or 0 when no rate is known.
			if (min == new decimal (-1, -1, -1, false, 0)) {
				min = rate;
			}
			if (max == new decimal (-1, -1, -1, true, 0)) {
				max = rate;
			}
				
			// A flat series gets a fixed ±10 band; otherwise each side is padded by 5% of the
			// range, e.g. min 1.10 and max 1.20 give a view of 1.095 to 1.205.
			if (min == max) {
				GameLogger.DebugLog ("set deafult");
				GraphView.MinViewRate = min - 10;
				GraphView.MaxViewRate = min + 10;
			} else {
				decimal diff = Math.Max (0, (((max - min) * 5.0m) / 100.0m));
				GraphView.MinViewRate = min - diff;
				GraphView.MaxViewRate = max + diff;
			}
			
			mDataLabel.Visible = true;
		
			// Streaming starts only when it is enabled and the response carries a streaming asset;
			// otherwise mAsset stays null, as SetAsset left it.
			if (Streaming && graphData.StreamingData != null) {
				
				mAsset = graphData.StreamingData;
				mAsset.ApplyHistory (null);
				mAsset.OnStart ();
			}
			if (mGridDrawer.InnerDivisionsX == 0) {
				mGridDrawer.GridRateSkip = 0;
			} else {
				// E.g. a range of 0.1 over 4 inner divisions gives a rate line every 0.025.
				mGridDrawer.GridRateSkip = (max - min) / mGridDrawer.InnerDivisionsX;
			}
				
			if (AddMark) {
				this.GraphView.Marks.Add (new GUIGraphView.GraphMark (mAsset, 0, mDataLabel, 1, true, UnityEngine.Color.white));
					
			}
				
			this.GraphView.SetAsset (mAsset, mCurrentRequest.Data);
				
			if (GraphDataAvailable != null)
				GraphDataAvailable ();
		}

		/// <summary>
		/// An unknown name falls back to one minute (60000 ms) and clears the selected button
		/// before the window is set and data is re-requested.
		/// </summary>
		private void SelectTime (string name)
		{
			long time;
			if (!mTimeSelections.TryGetValue (name, out time)) {
				time = 60000;
				mTimeSelection.SelectedItem = null;
			}
			SetViewTime (TimeSpan.FromMilliseconds (time), true);
		}
		
		/// <summary>
		/// Rebuilds the time buttons from the config options for the current game and view type.
		/// The first option becomes the selection, and when the selector is visible its span is
		/// applied with a re-request straight away. With no options the buttons are empty and the
		/// selection is null.
		/// </summary>
		void SetTimeSelection()
		{	
			List<IGUIMultiSelectItem> items = new List<IGUIMultiSelectItem> ();
			mTimeSelections.Clear();
			bool first=true;
			string firstSelect = null;
			mCandleParams.Clear();
			foreach (AppGraphTimeOption option in Game.Config.GetTimeOptions(mCurrentGame, mRequestType)) {
				if (first) {
					firstSelect = option.Name;
					first = false;
					if(mTimeSelection.Visible){
						SetViewTime (TimeSpan.FromMilliseconds (option.Time), true);
					}
				}
				mTimeSelections [option.Name] = option.Time;
				items.Add (new ButtonMultiSelectItem (option.Name, null,null, option.Name, Game.Resources.GraphMultiSelectTimeFont));
				mCandleParams[option.Name] = option.CandleSize;
			}

			mSelectionItems = items.ToArray ();
			mTimeSelection.Wrap = true;
			mTimeSelection.ResetItems (mSelectionItems);
			mTimeSelection.SelectedItem = firstSelect;
		}
		
		/// <summary>
		/// Time options depend on the game, so they are rebuilt only when the game id changes.
		/// </summary>
		void SetGame(string gameId)
		{
			if (mCurrentGame == gameId){
				return;}
			mCurrentGame = gameId;
			SetTimeSelection();
		}
		
		protected override void Update ()
		{
			base.Update ();
			// The streaming asset is advanced every frame from the panel's Update.
			if (mAsset!=null)
				mAsset.Update ();
		}
		
		private bool mIsMain = false;
		
		/// <summary>
		/// Shows the data for request, or clears the graph when request is null. Returns false only
		/// when Compare finds the new request matches the current one, after raising OnAssetDroped.
		/// RequestTime is set first so the comparison includes the current window in minutes.
		/// </summary>
		public bool SetAsset (AppGraphDataRequest request)
		{
			if (mCurrentRequest != null && request != null) {
		
				request.RequestTime = (int)this.GraphView.DisplayTime.TotalMinutes;
				if (mCurrentRequest.Compare (request)) {
					if (OnAssetDroped != null)
						OnAssetDroped ();
					return false;
				}
			}
	
			// Everything tied to the previous request is torn down: the streaming asset is ended,
			// the label hidden, and the view, displays and marks cleared.
			if (mAsset != null) {
				mAsset.OnEnd ();
				mAsset = null;
			}
	
			mDataLabel.Visible = false;
		
			this.GraphView.SetAsset (null, null);
			this.GraphView.Clear ();
			
			mCandleDisplay.Clear();
			mBarDisplay.Clear();
			mLineDisplay.Clear();
			
			foreach (GUIGraphView.GraphMark val in this.GraphView.Marks) {
				val.End ();
			}
			this.GraphView.Marks.Clear ();
			// mCurrentRequest stays null while SetGame runs, so a window change from rebuilt time
			// buttons cannot start a nested fetch through SetViewTime.
			this.mCurrentRequest = null;
		
			if (request == null) {
				mAssetData = null;
				return true;
			} else {
				if (GraphRefreshStart != null)
					GraphRefreshStart ();
				SetGame(request.GameId);
				
				mCurrentRequest = request;
				string param = null;
		
				if (mRequestType == "Candle") {
					param = GetCandleParam ();
				}
				if (mRequestType == "Bar") {
					param = GetBarParam ();
				}
				
				// The caller's request is replaced by a copy carrying the current view type and
				// candle parameter; the copy becomes mCurrentRequest, which DataAvailable later
				// matches by reference.
				mCurrentRequest = new AppGraphDataRequest (mCurrentRequest.GameId, mCurrentRequest.Data, mCurrentRequest.Option, mRequestType, param);
				request = mCurrentRequest;
			
			
				mAssetData = request.Data;
				// Tail digits default to 3 and come from the asset data only when both its id and
				// its tailDigits are set.
				int requestDigits = 3;
				if (mAssetData != null) {
					if (mAssetData.id != null) {
						if (mAssetData.tailDigits != null) {
							requestDigits = mAssetData.tailDigits.Value;
						}
					}
				}
			
				mDataLabel.TailDigits = requestDigits;
				mGridDrawer.TailDigits = requestDigits;
			
				request.RequestTime = (int)this.GraphView.DisplayTime.TotalMinutes;
				// Windows shorter than a day (1440 minutes) use the short date format on the grid;
				// longer ones use the long format.
				if (request.RequestTime < TimeSpan.FromDays (1).TotalMinutes) {
					mGridDrawer.TimeFormat = Game.Config.GraphShortDateFormat;
				} else {
					mGridDrawer.TimeFormat = Game.Config.GraphLongDateFormat;
				}
			
				Game.Model.GraphDataModel.RequestGraphData (request, DataAvailable);
			}
	
			return true;
		}
	}
}
