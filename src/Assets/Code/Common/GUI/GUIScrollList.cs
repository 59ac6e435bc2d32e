/*
 * Scrolling vertical list that positions child components, draws only the rows that intersect the
 * viewport, and scrolls by touch drag, flick momentum, mouse wheel or dragging beside the scroll
 * bar. OnLayout stacks the items top to bottom and records the total content height. Update then
 * subtracts the height of filtered-out and collapsed rows, integrates the scroll offset and feeds
 * a 0..1 fraction to the scroll bar. OnGUI draws the visible rows shifted up by the height removed
 * above them. Collapsible rows keep a CollapseInfo in their CollapseData that animates an open
 * fraction, and the list reads it both when drawing and when sizing the scroll range.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

using System;
namespace AssemblyCSharp
{
	public class GUIScrollList : GUIComponent, IEnumerable<GUIComponent>
	{
		private Rect mListPos;
		private float mTotalHeight;
		/// <summary>
		/// Point where the current press started; null when no drag is in progress, which also
		/// blocks the release velocity from being computed.
		/// </summary>
		private Vector2? mLastTouch;
		private float mLastScroll;
		private GUIScrollBar mScrollBar;
		private GameNinePatchDrawable mBackDrawable;
		private GUIStyle mEmpty = new GUIStyle();
		private Vector2 mScroll;
		private float mScrollTo;
		/// <summary>
		/// Upper bound on flick speed in pixels per second; mDump is the linear deceleration per
		/// second applied to mVelocity.
		/// </summary>
		private float mMaxVelocity = 300000f;
		private float mDump = 1500f;
		private GameListProperties mProperties;
		private float mAdjustedHeight;
		private float mAdjustedGutter;
		/// <summary>
		/// Set during OnGUI when the enclosing window has focus, then consumed and cleared in
		/// Update, so a press counts only if a GUI pass saw window focus since the previous Update.
		/// </summary>
		private bool HasWindowFocus;

		/// <summary>
		/// Flick speed is kept as a non-negative magnitude, with its direction held separately in
		/// mVelSign as -1 or +1.
		/// </summary>
		private float mVelocity;
		private float mVelSign;
		private float mClickTime;
		private float mScrollHeight;
		private float mComponentSkip;
		private float mAdjustGutter;
		private bool mLastVisible;
		private bool mFlipScroll;
		private Rect mFlipRect;
		private float mFilterDec;
		/// <summary>
		/// Parallel to Items: entry i wraps Items[i], and every add, insert, remove and clear keeps
		/// the two lists the same length because Update indexes both by the same i.
		/// </summary>
		private List<ListItemInfo> mComponentInfos = new List<ListItemInfo>();

		/// <summary>
		/// Shared across all lists so that only one list captures a new press; a list republishes
		/// itself in mNextFocuesed each Update and UpdateFocus promotes it.
		/// </summary>
		private static GUIScrollList mFocuesed;
		private static GUIScrollList mNextFocuesed;


		public GUIScrollList (PrivotiaApplicationBase game, string name)
			: this (game, name, null, game.Resources.SpriteSheetCommon.Unity_Scroller.Name)
		{
		}

		public GUIScrollList (PrivotiaApplicationBase game, string name, string scrollBar, string scrollThumb)
			: base (name, game)
		{
			Items = new List<GUIComponent> ();
			mScrollBar = new GUIVerticalScrollBar (game, name, scrollBar, scrollThumb);
		}

		public GUIScrollList (PrivotiaApplicationBase game, string name, string scrollBar, string scrollThumb, GameListProperties properties)
			: base (name, game)
		{
			Items = new List<GUIComponent> ();
			mScrollBar = new GUIVerticalScrollBar (game, name, scrollBar, scrollThumb);
			mProperties = properties;
		}

		public event Action<FilterItemResult> Filter;
		public event EventHandler<GameItemSelectedEventArgs> OnItemSelected;
		public event Action LastItemVisible;


		class ListItemInfo
		{
			public GUIComponent component;
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return Items.GetEnumerator ();
		}


		/// <summary>
		/// Makes the list that claimed focus during the last Update pass the current holder, and
		/// clears the pending slot so it has to be claimed again.
		/// </summary>
		public static void UpdateFocus ()
		{
			mFocuesed = mNextFocuesed;
			mNextFocuesed = null;
		}

		/// <summary>
		/// Viewport of the list currently drawing; OnGUI saves the outer value and restores it
		/// afterwards, so nested lists leave the enclosing clip intact.
		/// </summary>
		public static Rect? CurrentClipRect {
			get;
			private set;
		}

		/// <summary>
		/// Recomputes FilterData for every item, where true means the item is hidden and its height
		/// is removed. With no handler attached, every item becomes visible; otherwise each handler
		/// call starts from false for that item.
		/// </summary>
		public void InvokeFilter ()
		{
			mFilterDec = 0f;

			if (Filter == null) {
				foreach (GUIComponent comp in Items) {
					comp.FilterData = false;
				}

				return;
			}

			FilterItemResult result = new FilterItemResult ();

			foreach (GUIComponent comp in Items) {
				result.Component = comp;
				result.Value = false;

				Filter (result);

				comp.FilterData = result.Value;
			}
		}

		/// <summary>
		/// Decides from Event.current.type, returning false for layout, mouse-drag and scroll-wheel
		/// events and true for all others.
		/// </summary>
		public override bool ProccessEvent (EventType type)
		{

			if (Event.current.type == EventType.Layout) {
				return false;
			}


			if (Event.current.type == EventType.MouseDrag || Event.current.type == EventType.ScrollWheel) {
				return false;
			}

			return true;
		}

		public string BackgroundDrawable {
			get;
			set;
		}

		protected List<GUIComponent> Items {
			get;
			private set;
		}

		public float Padding {
			get;
			set;
		}

		public float ScrollAmount {
			get;
			set;
		}

		public float Gutter {
			get;
			set;
		}


		public float BarSize {
			get;
			set;
		}


		public float ItemHeight {
			get;
			set;
		}

		public bool Wrap {
			get;
			set;
		}

		/// <summary>
		/// Total height hidden from the content. A filtered collapsible row contributes its full
		/// CollapseHeight and an unfiltered one contributes the closed part, so a 100 px row at
		/// CollapseAmount 0.3 adds 70. A filtered plain row adds its height plus the gutter.
		/// </summary>
		private float CalcCollapseHeightDec ()
		{
			float dec = 0f;
			foreach (GUIComponent comp in Items) {
				IScrollListCollapseable col = comp as IScrollListCollapseable;
				if (col != null) {
					CollapseInfo info = col.CollapseData as CollapseInfo;
					
					if (info != null) {
						if (comp.FilterData) {
							dec += info.CollapseHeight;
						} else {
							dec += info.CollapseHeight * (1f - info.CollapseAmount);
						}
					}
				} else {
					if (comp.FilterData) {
						dec += comp.Position.height + mAdjustGutter;
					}
				}
			}
			return dec;
		}

		/// <summary>
		/// Keeps the bottom edge at least 20 px above the bottom of the screen.
		/// </summary>
		protected override Rect ProccessPosition (Rect position)
		{
			Rect np = base.ProccessPosition (position);

			if (np.yMax > Screen.height - 20) {
				np.yMax = Screen.height - 20;
			}
			
			return np;
		}
		
		/// <summary>
		/// Moves the item rectangle into screen space through the current GUI offset and shifts it
		/// up by dec. It returns 1 when the item is entirely above the list, 2 when it is entirely
		/// below, and 0 when it overlaps.
		/// </summary>
		private int FilterView (GUIComponent comp, float dec)
		{
			Vector2 screenPoint = GUIUtility.GUIToScreenPoint (new Vector2 ());

			Rect cRect = comp.Position;
			cRect.x += screenPoint.x;
			cRect.y += screenPoint.y - dec;

			if (cRect.yMax < ScreenPosition.yMin) {
				return 1;
			}


			if (cRect.yMin > ScreenPosition.yMax) {
				return 2;
			}

			return 0;
		}

		protected override void OnGUI ()
		{
			Color c = GUI.color;
			float adj = CalcCollapseHeightDec ();


			// Visible content height, floored at 10 so the scroll view and the ScrollTotal ratio
			// never get a zero or negative size.
			float th = Math.Max (10, mTotalHeight - mFilterDec - adj);
			Rect listPos = mListPos;
			Rect rect = Position;


			// With Wrap enabled, a list taller than its content shrinks the viewport and the
			// background to the content height.
			if (Wrap && mListPos.height > th) {				
				listPos.height = th;		
				rect.height -= mListPos.height - listPos.height;
			}


			// Ratio of content height to view height; 600 px of content in a 200 px view gives 3,
			// which Update also uses to scale scroll-bar drags.
			mScrollBar.ScrollTotal = th / Position.height;

			if (th <= Position.height) {
				mScrollBar.Visible = false;
			} else {
				mScrollBar.Visible = true;
			}
			
			
			if (mBackDrawable != null) {
				mBackDrawable.Draw (rect);
			}

			// The clip rectangle is swapped in before the scroll view opens and restored only at
			// the very end of the method.
			Rect? oldRect = CurrentClipRect;
			CurrentClipRect = listPos;

			// The text node is closed before the scroll view opens and reopened inside it; the
			// same pairs are reversed after the loop, so the calls stay balanced.
			GLRenderer.EndTextNode ();
			GLRenderer.BeginScrollView (listPos, mScroll, new Rect (0, 0, listPos.width, th));		
			GLRenderer.BeginTextNode ();		
			
			GUI.color = c;		
			Matrix4x4 oldMatrix = GLRenderer.matrix;
			Matrix4x4 identity = Matrix4x4.identity;
			
			// dec accumulates the height removed above the current item, and each drawn item is
			// shifted up by that amount.
			float dec = 0;

			float vis = mScroll.y + listPos.height;

			for (int i = 0; i < Items.Count; i++) {
				GUIComponent comp = Items [i];
				CollapseInfo info = null;

				IScrollListCollapseable col = comp as IScrollListCollapseable;
				
				if (col != null) {
					info = (CollapseInfo)col.CollapseData;
					// A filtered row, or one that is almost fully closed, is skipped, and its
					// whole height counts as removed.
					if (comp.FilterData || info.CollapseAmount < .01f) {
						dec += comp.Position.height;
						continue;
					}
					
					// Collapsible rows are drawn inside a group at their laid-out slot, shifted up
					// by dec, which clips the part of the row that is still closed.
					Rect clipPos = info.clipPos;
					
					clipPos.y -= dec;
					
					GLRenderer.BeginGroup (clipPos);
					
					// dec is 0 here because the group has already applied the shift.
					int view = FilterView (comp, 0);
					
					if (view == 0) {
						comp.DoGUI ();
					}
					
					GLRenderer.EndGroup ();
					
					// Only the closed part of the row is subtracted for the rows that follow.
					dec += comp.Position.height * (1 - info.CollapseAmount);
					
					
					comp.Transform = identity;
					
					// Items are laid out top to bottom, so once one lies below the viewport every
					// later one does too.
					if (view == 2) {
						break;
					}
					
					continue;
				} else {
					if (comp.FilterData) {
						dec += comp.Position.height + mAdjustGutter;
						continue;
					}
				}
				
				
				Vector2 position = new Vector2 (comp.Position.x, comp.Position.y);

				int viewState = FilterView (comp, dec);
				if (viewState == 2) {
					break;
				}
				if (viewState == 0) {

					// LastItemVisible fires only on the frame the last item comes into view; it is
					// re-armed when that item leaves the view or when ResetLastItemEvent is
					// called.
					if (i == Items.Count - 1) {
						if (mLastVisible == false) {
							if (LastItemVisible != null) {
								LastItemVisible ();
							}
						}
						mLastVisible = true;
					}

					// The item is moved to its shifted spot only for drawing and then put back, so
					// its stored Position always stays the layout position.
					comp.Collapse (position.x, position.y - dec);
					comp.DoGUI ();
					comp.Collapse (position.x, position.y);
				} else {
					if (i == Items.Count - 1) {
						mLastVisible = false;
					}
				}
			}

			GLRenderer.EndTextNode ();
			GLRenderer.EndScrollView ();
			GLRenderer.BeginTextNode ();

			GLRenderer.matrix = oldMatrix;

			mScrollBar.DoGUI ();


			// Accumulated with OR so that any GUI pass since the last Update can grant focus.
			HasWindowFocus |= GUIWindow.HasWindowFocus;
			CurrentClipRect = oldRect;
		}

		protected override void OnInheritedVisiblityChanged ()
		{
			base.OnInheritedVisiblityChanged ();

			if (mFocuesed == this) {
				mFocuesed = null;
			}
		}

		/// <summary>
		/// Per-frame scroll physics and input handling. The order matters: row offsets, then
		/// collapse animation, then the scroll range, then touch and wheel input, then output to
		/// the scroll bar.
		/// </summary>
		protected override void Update ()
		{
			base.Update ();
			
			// Focus is dropped here and has to be reclaimed during this call to survive the next
			// UpdateFocus.
			if (mFocuesed == this) {
				mFocuesed = null;
			}


			if (InheritedVisible == false) {
				return;
			}


			float dec = 0f;


			for (int i = 0; i < Items.Count; i++) {
				// Relies on mComponentInfos matching Items index for index.
				ListItemInfo iteminfo = mComponentInfos [i];
				GUIComponent comp = iteminfo.component;
				CollapseInfo info = null;
				IScrollListCollapseable col = comp as IScrollListCollapseable;
				
				if (col != null) {
					info = (CollapseInfo)col.CollapseData;
					if (comp.FilterData) {
						dec += comp.Position.height;
						continue;
					}
					
					// Moves the row up by its closed part inside its clip before updating it. This
					// offset is not undone afterwards.
					comp.Collapse (0, -(comp.Position.height * (1f - info.CollapseAmount)));
					
					comp.DoUpdate ();
					
					dec += comp.Position.height * (1f - info.CollapseAmount);
					
					continue;
				} else {
					if (comp.FilterData) {
						dec += comp.Position.height + mAdjustGutter;
						continue;
					}
				}
				
				// As in OnGUI, the item is shifted by dec only for the duration of its update.
				Vector2 position = new Vector2 (comp.Position.x, comp.Position.y);
				comp.Collapse (position.x, position.y - dec);
				
				comp.DoUpdate ();
				
				comp.Collapse (position.x, position.y);
			}	

			// Animations advance after the loop, so this frame's offsets use the previous frame's
			// open fractions.
			foreach (GUIComponent comp in Items) {
				IScrollListCollapseable col = comp as IScrollListCollapseable;
				
				if (col != null) {
					CollapseInfo info = (CollapseInfo)col.CollapseData;
					
					info.UpdateAmount ();				
				}
			}


			bool ltouch = HasWindowFocus;
			HasWindowFocus = false;


			// Maximum scroll offset in pixels: the laid-out overflow minus everything hidden by
			// filtering or collapsing.
			float adjScrollHeight2 = mScrollHeight - mFilterDec - dec;
			

			if (mProperties != null) {
				Padding = mProperties.Padding;
				Gutter = mProperties.Gutter;
				BarSize = Game.ResourceManager.AdjustDimention (mProperties.BarSize);
				ItemHeight = mProperties.ItemHeight;
			}

			mClickTime += Time.deltaTime;
			// Momentum step; for example, a release at 600 px/s decelerating at 1500 px/s² stops
			// after 0.4 s, having travelled about 120 px.
			mScrollTo += mVelSign * (mVelocity * Time.deltaTime);
			mScrollTo = Mathf.Clamp (mScrollTo, 0, adjScrollHeight2);
			mVelocity -= Time.deltaTime * mDump;

			
			mVelocity = Mathf.Clamp (mVelocity, 0, mMaxVelocity);

			// A press is taken only inside the list, with window focus, and when no other list
			// holds focus this frame.
			if (JustDown || Game.Input.HasWheelChanged) {
				bool locMouse = ScreenPosition.Contains (MousePosition) && ltouch && mFocuesed == null;
			

				if (JustDown && locMouse) {
					mClickTime = 0f;
					mLastTouch = MousePosition;
					// Current offset in pixels, so a drag can later be applied as an absolute
					// displacement from the point where the press started.
					mLastScroll = ScrollAmount * adjScrollHeight2;
					mFocuesed = this;

					// The flip zone is the scroll-bar rectangle widened leftward by its own width;
					// presses there drag in bar space instead of content space.
					mFlipRect = mScrollBar.ScreenPosition;
					mFlipRect.xMin -= mFlipRect.width;

					if (mFlipRect.Contains (MousePosition)) {
						mFlipScroll = true;
					} else {
						mFlipScroll = false;
					}

				} else if (locMouse) {
					if (Game.Input.HasWheelChanged) {
						float ls = ScrollAmount * adjScrollHeight2;
						mFocuesed = this;
						mScrollTo += Game.Input.WheelDelta * Game.ResourceManager.AdjustDimention (Game.Resources.MouseWheelMultiplier);
					}
				}
				
			}
			
			
			if (Game.Input.IsDown == false) {
				if (JustUp) {
					if (mFocuesed == this) {
						mFocuesed = null;
					}
					// A flick counts only after a hold longer than 0.05 s. Its speed is the whole
					// drag distance divided by the whole hold time, so 120 px over 0.2 s gives 600
					// px/s.
					if (mClickTime > .05f && mLastTouch != null) {
						float move = mLastTouch.Value.y - MousePosition.y;
						
						if (mFlipScroll) {
							move = -move;

							move *= mScrollBar.ScrollTotal;
						}

						float vel = move / mClickTime;
						mVelocity = Mathf.Clamp (Mathf.Abs (vel), 0, mMaxVelocity);
						mVelSign = Mathf.Sign (vel);
					}
				}
				mLastTouch = null;
			} else if (mLastTouch != null) {

			
				// GUI y grows downward, so dragging the finger up gives a positive pos.y and
				// scrolls further down the content.
				Vector2 pos = mLastTouch.Value - MousePosition;

				// In the flip zone the direction is reversed and scaled by ScrollTotal: with
				// ScrollTotal 3, dragging 10 px down scrolls 30 px forward, matching the thumb.
				if (mFlipScroll) {
					pos = -pos;

					pos *= mScrollBar.ScrollTotal;
				}

				float move = pos.y;

				// The offset comes from the press start rather than being accumulated, so clamping
				// at an edge doesn't lose the finger position.
				mScrollTo = Mathf.Clamp (mLastScroll + move, 0, adjScrollHeight2);
			}


			// When the content fits, the offset stays pinned at the top.
			if (adjScrollHeight2 < 1) {
				mScrollTo = 0;
			}

			// Normalised 0..1 position shared with the scroll bar and used to restore the pixel
			// offset when a new press starts.
			ScrollAmount = Mathf.Clamp (mScrollTo / adjScrollHeight2, 0, 1);
			mScroll = new Vector2 (0, mScrollTo);
			mScrollBar.ScrollAmount = ScrollAmount;

			// Claims focus for the next UpdateFocus; without this the list would lose focus after
			// a single frame.
			if (mFocuesed == this) {
				mNextFocuesed = this;
			}
		}

		public bool EnterDrag {
			get;
			set;
		}

		/// <summary>
		/// Reports the clicked item with its current index in Items; it is wired to every clickable
		/// item in OnLayout.
		/// </summary>
		void ButtonClick (object sender, EventArgs args)
		{
			if (OnItemSelected != null) {
				OnItemSelected (this, new GameItemSelectedEventArgs (Items.IndexOf ((GUIComponent)sender), (GUIComponent)sender));
			}
		}


		/// <summary>
		/// Animation state for one collapsible row. CollapseAmount 1 means fully open and 0 fully
		/// closed, and Closing records the direction of the last started animation.
		/// </summary>
		class CollapseInfo
		{
			public CollapseInfo ()
			{
				
			}

			private IGameInterpolator mInterpolator;

			public int Index;
            private float __Height ;

			public float CollapseHeight
			{
				get{
					return __Height;
				}
				set{
				 // Heights are floored to whole pixels.
				 __Height  = Mathf.Floor(value);
				}
			}
			public float CollapseAmount;
			public float CollapseStart = -1f;
			private float startDealy;
			/// <summary>
			/// The initial state is Closing with Done set and CollapseAmount 0, so a new row starts
			/// closed until it is opened.
			/// </summary>
			private bool Closing = true;
			private bool Done = true;
			public Rect clipPos;
			
			public IScrollListCollapseable Collapseable;

			
			/// <summary>
			/// Starts the opening animation after the row's own start delay, with the time measured
			/// from now.
			/// </summary>
			public void Collapse (PrivotiaApplicationBase game)
			{				
				if (Collapseable != null) {
					startDealy = Collapseable.CollapseStart (true);
				} else {
					startDealy = 0f;
				}
				
				CollapseStart = Time.realtimeSinceStartup;
				Closing = false;				
				mInterpolator = game.CreateInterpolator (game.Resources.ListCollapseInterpolator);		
				Done = false;
			}

			
			/// <summary>
			/// Jumps straight to fully open with no animation, and stops UpdateAmount from changing
			/// the value.
			/// </summary>
			public void SetOpen (PrivotiaApplicationBase game)
			{				
				Done = true;
				Closing = false;
				mInterpolator = null;
				CollapseStart = -1f;
				CollapseAmount = 1f;
			}

			
			/// <summary>
			/// Starts the closing animation, unless the row is already almost closed (below 0.1),
			/// in which case nothing changes.
			/// </summary>
			public void CollapseBack (PrivotiaApplicationBase game)
			{
				
				if (CollapseAmount < .1f) {
					return;
				}
				
				if (Collapseable != null) {
					startDealy = Collapseable.CollapseStart (false);
				} else {
					startDealy = 0f;
				}
				
				Done = false;

				CollapseStart = Time.realtimeSinceStartup;
				Closing = true;				
				mInterpolator = game.CreateInterpolator (game.Resources.ListCollapseInterpolator);
			}
			
			/// <summary>
			/// Acts only when value equals Closing: true opens a row that is closed or closing, and
			/// false closes one that is open or opening.
			/// </summary>
			public void Toogle (PrivotiaApplicationBase game, bool value)
			{
				if (value != Closing) {
					return;	
				}
				
				if (Closing) {
					Collapse (game);
				} else {
					CollapseBack (game);
				}
			}
			
			/// <summary>
			/// While an animation is running it does nothing and reports the current direction.
			/// Otherwise it reverses the row and returns true when it started opening.
			/// </summary>
			public bool Toogle (PrivotiaApplicationBase game)
			{
				if (Done == false) {
					return !Closing;	
				}
				
				if (Closing) {
					Collapse (game);
					return true;
				} else {
					CollapseBack (game);
					return false;
				}
			}					     
			
			/// <summary>
			/// Advances CollapseAmount from the interpolator, using real time since the start plus
			/// the start delay, and clamps elapsed time at 0 during the delay.
			/// </summary>
			public void UpdateAmount ()
			{				
				if (CollapseStart < 0f || mInterpolator == null) {
					return;
				}
				
				
				double passedTime = CollapseStart + startDealy;		
				passedTime = Math.Max (0, Time.realtimeSinceStartup - passedTime);
				
				if (mInterpolator.HasEnded (passedTime) == false) {					
					CollapseAmount = (float)mInterpolator.Interpolate (passedTime);

					// When closing, the interpolated value is complemented, so the same curve
					// drives both directions.
					if (Closing) {
						CollapseAmount = 1f - CollapseAmount;
					}
			
				} else {

					// CollapseEnd is sent once per animation, with true when it finished opening.
					if (Done == false) {
						if (Collapseable != null) {
							Collapseable.CollapseEnd (!Closing);
						}
					}
					Done = true;
				}				
			}
		}

		/// <summary>
		/// Re-arms LastItemVisible so it can fire again the next time the last item appears.
		/// </summary>
		public void ResetLastItemEvent(){
			mLastVisible = false;
		}

		/// <summary>
		/// Creates the collapse state if the row has none, then shows it fully open at once.
		/// </summary>
		public void SetCollapseOpen (IScrollListCollapseable col)
		{
			EnableCollapse (col);
			
			CollapseInfo info = col.CollapseData as CollapseInfo;			
			info.SetOpen (Game);			
		}
		
		public void CollapseBack (IScrollListCollapseable col)
		{
			CollapseInfo info = col.CollapseData as CollapseInfo;			

			if (info == null) {
				return;
			}

			info.CollapseBack (Game);
		}
		
		public void ToogleCollapse (IScrollListCollapseable col, bool value)
		{			
			CollapseInfo info = null;		
			
			if (col == null) {
				return;
			}
			
			info = col.CollapseData as CollapseInfo;
			
			if (info == null) {
				return;
			}
			
			info.Toogle (Game, value);
		}
		
		public bool ToogleCollapse (IScrollListCollapseable col)
		{			
			CollapseInfo info = null;		
			
			if (col == null) {
				return false;
			}
			
			info = col.CollapseData as CollapseInfo;
			
			if (info == null) {
				return false;
			}
			
			return info.Toogle (Game);
		}

		/// <summary>
		/// Index-based toggle; the index must be valid for Items, and rows without collapse state
		/// are ignored.
		/// </summary>
		public void ToogleCollapse (int index)
		{			
			CollapseInfo info = null;		
			
			IScrollListCollapseable col = Items[index] as IScrollListCollapseable;
			
			if (col == null) {
				return;
			}
			
			info = col.CollapseData as CollapseInfo;
			
			if (info == null) {
				return;
			}			

			info.Toogle (Game);
		}
		
		/// <summary>
		/// Moves the viewport rectangle and the scroll bar by the same delta as the list, so they
		/// stay attached when the parent repositions it.
		/// </summary>
		public override void Collapse (float x, float y)
		{
			float dx = x - Position.x;
			float dy = y - Position.y;
			
			base.Collapse (x, y);
			
			mListPos.x += dx;
			mListPos.y += dy;
			
			mScrollBar.Collapse (mScrollBar.Position.x + dx, mScrollBar.Position.y + dy);			
		}

		public void AddItem (GUIComponent comp, bool layout = false)
		{
			int lastIndex = Items.Count;
			Items.Add (comp);			
			mComponentInfos.Add (CreatFromIndex (lastIndex));

			if (layout) {
				RequestLayout ();
			}
		}
		
		/// <summary>
		/// The item is inserted first, so CreatFromIndex wraps the newly placed component.
		/// </summary>
		public void Insert (GUIComponent comp, int index, bool layout)
		{
			Items.Insert (index, comp);
			mComponentInfos.Insert (index, CreatFromIndex (index));

			if (layout) {
				RequestLayout ();
			}
		}

		public void RemoveAt (int index, bool layout = false)
		{
			Items.RemoveAt (index);
			mComponentInfos.RemoveAt (index);

			if (layout) {
				RequestLayout ();
			}
		}

		ListItemInfo CreatFromIndex (int i)
		{
			return new ListItemInfo () {
				component = Items [i]
			};
		}

		public void Clear (bool layout = false)
		{
			Items.Clear ();
			mComponentInfos.Clear ();

			if (layout) {
				RequestLayout ();
			}
		}
		
		/// <summary>
		/// Rebuilds every wrapper after the append, which keeps mComponentInfos aligned with Items.
		/// </summary>
		public void AddItems (IEnumerable<GUIComponent> components, bool layout = false)
		{
			Items.AddRange (components);
			mComponentInfos.Clear ();

			for (int i = 0; i < Items.Count; i++) {
				mComponentInfos.Add (CreatFromIndex (i));
			}

			if (layout) {
				RequestLayout ();
			}
		}


		/// <summary>
		/// Replaces all items; a layout is requested only when layout is true.
		/// </summary>
		public void SetItems (IEnumerable<GUIComponent> components, bool layout)
		{
			Clear (false);
			AddItems (components, layout);			
		}

		public GUIComponent GetItem (int index)
		{
			return Items [index];
		}

		public int Count {
			get {
				return Items.Count;
			}
		}

		/// <summary>
		/// Creates collapse state only once. The height source is chosen in order, with the last
		/// match winning: ItemHeight, then the properties' ItemHeight, then the default size, then
		/// IScrollListHeight for the current width.
		/// </summary>
		private void EnableCollapse (IScrollListCollapseable col)
		{			
			if (col.CollapseData == null) {
				CollapseInfo newTemp = new CollapseInfo ();				
				col.CollapseData = newTemp;
				
				float height = ItemHeight;

				if (mProperties != null) {
					height = mProperties.ItemHeight;										
				}

				if (col is IGUIDefaultSizeable) {
					height = Game.ResourceManager.AdjustHeightDimention (((IGUIDefaultSizeable)col).DefaultSizeY);
				}
				
				if (col is IScrollListHeight) {
					height = ((IScrollListHeight)col).GetHeight (mListPos.width);	
				}
				
				newTemp.Collapseable = col;
				newTemp.CollapseHeight = height;
			}
		}

		/// <summary>
		/// Applies the properties, resolves the background, places the scroll bar at the right
		/// edge, then stacks the items and records the total and overflow heights.
		/// </summary>
		public override void OnLayout (Rect newPosition)
		{

			if (mProperties != null) {
				Padding = mProperties.Padding;
				Gutter = mProperties.Gutter;
				BarSize = Game.ResourceManager.AdjustDimention (mProperties.BarSize);
				ItemHeight = mProperties.ItemHeight;
			} else {
				BarSize = Game.ResourceManager.AdjustDimention (10);
			}

			if (BackgroundDrawable == null) {
				mBackDrawable = null;
			} else {
				mBackDrawable = (GameNinePatchDrawable)Game.ResourceManager.GetNinePatchDrawable (BackgroundDrawable, new Rect (), .5f, .5f);
			}

			base.OnLayout (newPosition);
			

			Rect layPos = Position;

			if (mBackDrawable != null) {
				layPos = mBackDrawable.GetPaddedRect (Position);
			}

			mListPos = Position;

			// The content area gives up BarSize of width, and the bar takes the strip to its right
			// at full height.
			Rect newPos = GameCommon.SubRect (layPos, 0, 0, 1f - BarSize / layPos.width, 1f);			
			mScrollBar.Position = new Rect (newPos.xMax, newPos.y, BarSize, layPos.height);
			mFlipRect = mScrollBar.Position;
			mFlipRect.xMin -= mFlipRect.width;
			
			// Stacking starts at the unscaled Gutter, while gaps between rows use the scaled
			// gutter.
			float yTop = Math.Max (0, Gutter);
			int index = 0;
			float itemHeight = Game.ResourceManager.AdjustDimention ((int)ItemHeight);
			float gut = Game.ResourceManager.AdjustDimention ((int)Gutter);
			

			
			mAdjustGutter = gut;
			
			mComponentSkip = itemHeight + gut;

			foreach (GUIComponent comp in Items) {
				IScrollListCollapseable col = comp as IScrollListCollapseable;

				if (col != null) {
					EnableCollapse (col);					
				}
			}

			// Removing the handler before adding it means repeated layouts never subscribe
			// ButtonClick twice.
			foreach (GUIComponent comp in Items) {
				if (comp is IGUIClickable) {
					((IGUIClickable)comp).OnClickWithArgs -= ButtonClick;
					((IGUIClickable)comp).OnClickWithArgs += ButtonClick;
				}

				if (comp is IScrollListItem) {
					((IScrollListItem)comp).ListIndex = index;
				}

				CollapseInfo info = null;

				if (comp is IScrollListCollapseable) {
					info = ((IScrollListCollapseable)comp).CollapseData as CollapseInfo;
				}

				if (info == null) {
				
					float height = itemHeight;
				
					// Without properties, each plain row may size itself; with properties, every
					// plain row uses the scaled ItemHeight.
					if (mProperties == null) {
						IGUIDefaultSizeable def = comp as IGUIDefaultSizeable;
						
						if (def != null) {
							height = Game.ResourceManager.AdjustHeightDimention (def.DefaultSizeY);
						}
						
						if (comp is IScrollListHeight) {
							height = ((IScrollListHeight)comp).GetHeight (mListPos.width);	
						}
					}
					
					
					comp.Position = new Rect (0, yTop, mListPos.width, height);
					yTop = yTop + height + gut;
				} else {

					if (comp is IScrollListHeight) {
						info.CollapseHeight = ((IScrollListHeight)comp).GetHeight (mListPos.width);	
					}


					// A collapsible row gets a clip slot in list space, while its own Position
					// sits at the origin inside that slot. No gutter is added after it.
					info.clipPos = new Rect (0, yTop, mListPos.width, 
				                         info.CollapseHeight);					
					comp.Position = new Rect (0, 0, mListPos.width, info.CollapseHeight);

					yTop += info.CollapseHeight;
				}

				

				index++;
			}

			// mScrollHeight is negative when the content is shorter than the viewport, which
			// Update then treats as "no scrolling".
			mTotalHeight = yTop;		
			mScrollHeight = mTotalHeight - mListPos.height;
		}

		public override string GUIType {
			get {
				return "ScrollList";
			}
		}

		#region IEnumerable implementation

		public IEnumerator<GUIComponent> GetEnumerator ()
		{
			return Items.GetEnumerator ();
		}

		#endregion


		/// <summary>
		/// Reusable result object passed to the Filter handler once per item; the handler sets
		/// Value to true to hide that Component.
		/// </summary>
		public class FilterItemResult
		{
			public bool Value;
			public GUIComponent Component;
		}

	}
}
