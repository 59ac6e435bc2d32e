/*
 * Draws a chart's background grid, axis labels and marker lines with Unity's immediate-mode GUI.
 * OnLayout loads the drawables, font and half line widths that the rest of the class uses, so it
 * must run before anything is drawn. Calculate turns the current rect, rate range and end time
 * into a list of DrawEntry items ordered by group. DrawGrid reruns Calculate only when one of
 * those inputs changes, then paints the groups in order, each with its own colour and label
 * alignment. DrawTop draws the view's marks over the grid and reuses the source subsets that
 * Calculate stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUISimpleGridDisplay : GUIGraphGridDrawer
	{
		private PrivotiaApplicationBase mApp;

		private string mLineDrawableName;

		private string mVertLineDrawableName;

		private string mDashDrawableName;
		
		private string mVertDashDrawableName;

		private string mBigDrawableName;
		
		private string mVertBigDrawableName;
		
		private string mDotDrawableName;
		
		private IGameDrawable mLineDrawable;
		
		private IGameDrawable mVertLineDrawable;

		private IGameDrawable mGraphDash;
		
		private IGameDrawable mVertGraphDash;

		private IGameDrawable mVertBigLine;
		
		private IGameDrawable mBigLine;
		
		private IGameDrawable mDot;
		
		private GUIStyle mFontStyle;

		private int mFontHeight;

		/// <summary>
		/// mInXH, mXH, mInYH and mYH hold half of the inner and outer line widths set in OnLayout;
		/// they are the half-thickness of minor and major lines.
		/// </summary>
		private float mInXH;
		
		private float mXH;

		private float mInYH;
		
		private float mYH;

		/// <summary>
		/// Span from MinViewRate to MaxViewRate as a float; both Calculate and DrawTop overwrite
		/// it.
		/// </summary>
		private float rateValue;

		private float gridX;
		
		private float labelMaxY;
		
		private DateTime now;
		
		private float gridY;
		
		/// <summary>
		/// Rate change for one major horizontal grid step.
		/// </summary>
		private float rateSkip;
		
		private float currentRate;
		
		private float labelMaxX;
		
		private float vertLineSize;
		
		private float lineSize;
		
		private float dashSize;
		
		private float vertDashSize;
		
		private Rect vertSub;
		
		private Rect lineSub;
		
		private Rect dashSub;
		
		private Rect vertdashSub;

		private float dotDimX;

		private float dotDimY;

		/// <summary>
		/// Rect of the last Calculate call. Clear sets it to null, which forces the next DrawGrid
		/// to recalculate and makes Refresh do nothing.
		/// </summary>
		private Rect? mCurrentRect;

		/// <summary>
		/// The rate range and the formatted end time of the last calculation; DrawGrid compares
		/// them with the view to decide whether the cached entries are stale.
		/// </summary>
		private decimal? mMaxValue;

		private decimal? mMinValue;

		private string mCalcTime;

		private bool mRound;
		
		private bool mDrawGrid;

		private Color mLineColor;

		private Color mDivisionColor;

		/// <summary>
		/// Cached grid lines and labels, appended in groupId order 0 to 5; DrawGroup depends on
		/// that order.
		/// </summary>
		private List<DrawEntry> mDrawEntries = new List<DrawEntry>();
		
		public GUISimpleGridDisplay (PrivotiaApplicationBase app, string lineDrawable, string lineDrawableVert, string biglineDrawableName, string vertBigLineDrawableName, string dashDrawableName, string vertDashDrawableName, string dotDrawable, Color lineColor, Color divisionColor, bool round, bool drawGrid)
		{
			mDrawGrid = drawGrid;
			mRound = round;
			mDotDrawableName = dotDrawable;
			mDivisionColor = divisionColor;
			mLineColor = lineColor;
			mApp = app;
			mLineDrawableName = lineDrawable;
			mVertLineDrawableName = lineDrawableVert;
			mDashDrawableName = dashDrawableName;
			mVertDashDrawableName = vertDashDrawableName;
			mBigDrawableName = biglineDrawableName;
			mVertBigDrawableName = vertBigLineDrawableName;
		}

		public override void OnLayout ()
		{
			// The half widths let CreateAroundX and CreateAroundY centre each line of the given
			// thickness on its coordinate.
			mInXH = InnerPixelWidthX / 2f;
			mInYH = InnerPixelWidthY / 2f;
			mXH = PixelWidthX / 2f;
			mYH = PixelWidthY / 2f;
			mLineDrawable = mApp.Resources.GetDrawableByName(mLineDrawableName, new Rect());
			mVertLineDrawable = mApp.Resources.GetDrawableByName(mVertLineDrawableName, new Rect());
			mGraphDash = mApp.Resources.GetDrawableByName(mDashDrawableName, new Rect());
			mVertGraphDash = mApp.Resources.GetDrawableByName(mVertDashDrawableName, new Rect());
			mBigLine = mApp.Resources.GetDrawableByName(mBigDrawableName, new Rect());
			mVertBigLine = mApp.Resources.GetDrawableByName(mVertBigDrawableName, new Rect());
			mDot = mApp.Resources.GetDrawableByName(mDotDrawableName, new Rect());
			dotDimX = mApp.ResourceManager.AdjustDimention(mDot.Width);
			dotDimY = mApp.ResourceManager.AdjustDimention(mDot.Height);
			mFontStyle = mApp.ResourceManager.GetLabelFont(FontInfo.FontName, FontInfo.Size);
			mFontStyle.normal.textColor = FontInfo.color;
			// Measuring "yA" takes in a letter with a descender and a capital, so the height
			// covers a full text line. This height sizes the rate labels and places the time
			// labels below the plot.
			mFontHeight = (int) mFontStyle.CalcSize(new GUIContent("yA")).y;
		}

		public override void Clear (GUIGraphView view)
		{
			mCurrentRect = null;
		}

		public override void AssetUpdated (GraphPoint point, GUIGraphView view)
		{
		}

		/// <summary>
		/// Returns a rect of width 2 × halfWidth centred on x, spanning miny to maxy; x 100,
		/// halfWidth 1 and y 0..300 give (99, 0, 2, 300).
		/// </summary>
		private Rect CreateAroundX (float x, float miny, float halfWidth, float maxy)
		{
			float minX = x - halfWidth;
			float maxX = x + halfWidth;
			return new Rect (minX, miny, maxX - minX, maxy - miny);
		}

		/// <summary>
		/// Horizontal counterpart: spans minx to maxx and is 2 × halfHeight tall around y.
		/// </summary>
		private Rect CreateAroundY (float minx, float y, float maxx, float halfHeight)
		{
			float miny = y - halfHeight;
			float maxy = y + halfHeight;
			return new Rect (minx, miny, maxx - minx, maxy - miny);
		}

		public override void DrawTop (GUIGraphView view, Rect Position)
		{
			// GUI.color is changed for each mark and restored at the end, so later GUI drawing is
			// not tinted.
			Color c = GUI.color;
			foreach (GUIGraphView.GraphMark mark in view.Marks) {
				decimal value1 = view.MinViewRate;
				decimal max = view.MaxViewRate;
				this.rateValue = (float)(max - value1);
				decimal? rate = mark.GetRate();
				// Vertical fraction inside the rect, where 0 is the top. MaxViewRate maps to 0 and
				// MinViewRate to 1, and rates outside that range are clamped. A mark without a
				// rate sits in the middle.
				float interpolator = 0.5f;
				if (rate.HasValue) {
					float value2 = 1f;
					decimal? sub = rate - value1;
					// With min 1.0, max 1.5 and rate 1.4: 1 - 0.4/0.5 = 0.2, near the top.
					interpolator = value2 - Mathf.Clamp (((float)sub.Value) / rateValue, 0f, 1f);
				}
				Vector2 v = GameCommon.InterpolateInRect (Position, new Vector2 (mark.ViewPosition, interpolator));
				if (mark.Label != null) {
					Rect orig = mark.Label.Position;
					Rect r = new Rect (v.x, 0, orig.width, orig.height);
					r.center = new Vector2 (r.center.x, v.y);
					float y = r.y;
					// The label eases toward its target each frame by deltaTime × 7, about 12% of
					// the gap at 60 fps. JumpToRate makes it snap once and is then cleared.
					if (!mark.JumpToRate) {
						y = Mathf.Lerp(orig.y, r.y, UnityEngine.Time.deltaTime * 7);
					} else {
						mark.JumpToRate = false;
					}
					r.y = y;
					mark.Label.Position = r;
				}
				if (mark.HasLine) {
					GUI.color = mark.LineColor;
					if (mark.Vertical) {
						// Horizontal fraction of FixedTime inside the window that ends at EndDate
						// and spans DisplayTime; a 12:00–12:10 window and FixedTime 12:05 give
						// 0.5.
						float hInt = Mathf.Clamp ((float)((mark.FixedTime - view.EndDate + view.DisplayTime).TotalMilliseconds / view.DisplayTime.TotalMilliseconds), 0f, 1f);
						v = GameCommon.InterpolateInRect (Position, new Vector2 (hInt, interpolator));
						// vertdashSub comes from the last Calculate, so it matches the rect that
						// was calculated.
						mVertGraphDash.DrawSubset (CreateAroundX (v.x, Position.yMin, this.mXH, Position.yMax), this.vertdashSub);
						Rect dotPos = new Rect (0, 0, dotDimX, dotDimY);
						dotPos.center = v;
						mDot.Draw(dotPos);
					} else {
						mGraphDash.DrawSubset (CreateAroundY (Position.xMin, v.y, Position.xMax, this.mYH), this.dashSub);
					}
				}
			}
			// The view's vertical mark is drawn in white, with its text in a 10×10 rect at the
			// top-left of Position.
			if (view.VerticalMark.DrawPosXNormalized.HasValue) {
				GUI.color = Color.white;
				mVertGraphDash.DrawSubset (CreateAroundX (view.VerticalMark.DrawPosXNormalized.Value * Position.width + Position.x, Position.yMin, this.mXH, Position.yMax), this.vertdashSub);
				GLRenderer.Label (new Rect (Position.x, Position.y, 10, 10), view.VerticalMark.StringValues, mFontStyle);
			}
			GUI.color = c;
		}

		public static DateTime Round(DateTime date, TimeSpan span)
		{
			// Adding half a span before integer division rounds to the nearest multiple of span,
			// with halves going up. With one minute, 12:00:40 becomes 12:01 and 12:00:20 becomes
			// 12:00. The result is built from ticks alone, so its Kind is Unspecified.
			long ticks = (long)((date.Ticks + span.Ticks / 2 + 1) / span.Ticks);
			return new DateTime(ticks * span.Ticks);
		}

		public void Calculate (GUIGraphView view, Rect Position)
		{
			mDrawEntries.Clear();
			// The rect is stored before the checks below, so Refresh and DrawGrid still see it
			// when the calculation stops early and leaves the list empty.
			mCurrentRect = Position;
			if (mLineDrawable == null) {
				return;
			}
			if (Position.xMin > Position.xMax) {
				return;
			}
			if (Position.yMin > Position.yMax) {
				return;
			}
			// Rects narrower or shorter than 10 pixels, and a rate range that is almost empty,
			// produce no grid.
			if (Position.width < 10 || Position.height < 10) {
				return;
			}
			decimal max = view.MaxViewRate;
			decimal value1 = view.MinViewRate;
			rateValue = (float)(max - value1);
			if (rateValue < 0.00001f) {
				return;
			}
			this.mMaxValue  = view.MaxViewRate;
			this.mMinValue = view.MinViewRate;
			// Pixel distance between major vertical lines. GridTimeSkip of 1 min over a 10 min
			// DisplayTime on a 600 px rect gives 60 px. Below half a pixel nothing is built; a
			// step of 0 would never end the loops below.
			this.gridX = (float)(this.GridTimeSkip.TotalMilliseconds / view.DisplayTime.TotalMilliseconds) * Position.width;
			if (this.gridX < 0.5f) {
				return;
			}
			this.labelMaxY = Position.yMax + this.mFontHeight;
			this.now = view.EndDate;
			// Major cells are square because the horizontal spacing is reused vertically. rateSkip
			// turns that spacing into rate: 60 px on a 300 px tall rect with a range of 1.5 gives
			// 0.3 per step.
			this.gridY = this.gridX;
			this.rateSkip = this.gridY / Position.height * this.rateValue;
			this.currentRate = (float) view.MaxViewRate;
			this.labelMaxX = Position.xMax + 100;
			// Each fraction is the share of the drawable's length needed to cover the rect, kept
			// between 0.1 and 1, and becomes the size of the matching source subset. A height of
			// 300 with a 600 px tall texture gives 0.5.
			this.vertLineSize = Mathf.Clamp(Position.height / this.mVertLineDrawable.Height, 0.1f, 1f);
			this.lineSize = Mathf.Clamp(Position.width / this.mLineDrawable.Width, 0.1f, 1f);
			this.dashSize = Mathf.Clamp(Position.width / this.mGraphDash.Width, 0.1f, 1f);
			this.vertDashSize= Mathf.Clamp(Position.height / this.mVertGraphDash.Height, 0.1f, 1f);
			this.vertSub = new Rect(0f, 0f, 1f, this.vertLineSize);
			this.lineSub = new Rect(0f, 0f, this.lineSize, 1f);
			this.dashSub = new Rect(0f, 0f, this.dashSize, 1f);
			this.vertdashSub = new Rect(0f, 0f, 1f, this.vertDashSize);
			DateTime calcTime = now;
			// mCalcTime records the end time as formatted, rounded to the minute when mRound is
			// set, so DrawGrid can tell when the time labels change.
			if (mRound) {
				calcTime = Round(now, TimeSpan.FromMinutes(1));
			}
			mCalcTime = calcTime.ToString(TimeFormat);
			// Minor vertical lines. Walking left from xMax one major step at a time,
			// InnerDivisionsX - 1 lines go inside each step. With 4 divisions and 60 px they sit
			// 15, 30 and 45 px left of each major line. Lines at or left of xMin are skipped.
			for (float xp = Position.xMax; xp > Position.xMin; xp -= this.gridX)
			{
				for (int i = 1; i < this.InnerDivisionsX; i++)
				{
					float intVal = (float)i / this.InnerDivisionsX;
					float xCoord = xp - intVal * this.gridX;
					if(xCoord > Position.xMin)
					{
						DrawEntry d = new DrawEntry ();
						d.dest = CreateAroundX (xCoord, Position.yMin, this.mInXH, Position.yMax);
						d.src = this.vertSub;
						d.drawable = mVertLineDrawable;
						d.groupId = 0;
						mDrawEntries.Add (d);
					}
				}
			}
			// Minor horizontal lines, walking down from yMin and placed the same way below each
			// major line.
			for (float yp = Position.yMin; yp < Position.yMax; yp += this.gridY)
			{
				for (int i = 1; i < this.InnerDivisionsY; i++)
				{
					float intVal = (float)i / this.InnerDivisionsY;
					float yCoord = yp + intVal * this.gridY;
					if(yCoord < Position.yMax)
					{
						DrawEntry d = new DrawEntry ();
						d.dest = CreateAroundY (Position.xMin, yCoord, Position.xMax, this.mInYH);
						d.src = this.lineSub;
						d.drawable = mLineDrawable;
						d.groupId = 1;
						mDrawEntries.Add (d);
					}
				}
			}
			// Major lines in both directions, using the outer half widths.
			for (float xp = Position.xMax; xp > Position.xMin; xp -= this.gridX)
			{
				DrawEntry d = new DrawEntry ();
				d.dest = CreateAroundX (xp, Position.yMin, this.mXH, Position.yMax);
				d.src = this.vertSub;
				d.drawable = mVertBigLine;
				d.groupId = 2;
				mDrawEntries.Add (d);
			}
			for (float yp = Position.yMin; yp < Position.yMax; yp += this.gridY)
			{
				DrawEntry d = new DrawEntry ();
				d.dest = CreateAroundY (Position.xMin, yp, Position.xMax, this.mYH);
				d.src = this.lineSub;
				d.drawable = mBigLine;
				d.groupId = 3;
				mDrawEntries.Add (d);
			}
			// Time labels, one per major vertical line except the leftmost when it lies within one
			// step of xMin. The text starts at the end time and moves back GridTimeSkip for each
			// line. dest is 200 px wide, centred on the line, just below the plot.
			for (float xp = Position.xMax; xp - this.gridX > Position.xMin; xp -= this.gridX)
			{
				DateTime dt = now;
				if (mRound) {
					dt = Round(now, TimeSpan.FromMinutes(1));
				}
				DrawEntry d = new DrawEntry ();
				d.dest = CreateAroundX (xp, Position.yMax, 100f, labelMaxY + 10f);
				d.src = lineSub;
				d.Text = mApp.Model.Time.FormatDateTime (dt, TimeFormat);
				d.interpolator = (xp - Position.xMin) / Position.width;
				d.drawable = mBigLine;
				d.groupId = 4;
				mDrawEntries.Add (d);
				// This changes the now field, but the next Calculate resets it from view.EndDate.
				now = now - GridTimeSkip;
			}
			// Rate labels at each major horizontal line, placed in a strip right of the plot that
			// is twice the font height. The values fall by rateSkip, starting from MaxViewRate at
			// the top.
			for (float yp = Position.yMin; yp < Position.yMax; yp += this.gridY)
			{
				DrawEntry d = new DrawEntry ();
				d.dest = CreateAroundY (Position.xMax, yp, labelMaxX, this.mFontHeight);
				d.src = lineSub;
				d.Text = string.Format (this.mTailFormat, this.currentRate);
				d.interpolator = (yp - Position.yMin) / Position.height;
				d.drawable = mBigLine;
				d.groupId = 5;
				mDrawEntries.Add (d);
				currentRate -= rateSkip;
			}
		}

		/// <summary>
		/// Draws consecutive entries from index i while they belong to group, and leaves i at the
		/// first entry of the next group; an empty group returns at once. Lines are skipped when
		/// mDrawGrid is false, but labels are always drawn.
		/// </summary>
		private void DrawGroup(ref int i, int group)
		{
			while (i < mDrawEntries.Count) {
				DrawEntry e = mDrawEntries [i];
				if (e.groupId != group) {
					return;
				}
				if (e.Text == null) {
					if (mDrawGrid) {
						e.drawable.DrawSubset (e.dest, e.src);
					}
				} else {
					GLRenderer.Label (e.dest, e.Text, mFontStyle);
				}
				i++;
			}
		}
		
		public override void Refresh(GUIGraphView view)
		{
			if (this.mCurrentRect.HasValue) {
				this.Calculate (view, mCurrentRect.Value);
			}
		}

		public override void DrawGrid (GUIGraphView view, Rect Position)
		{
			// Drawing and recalculation happen only on repaint events.
			if(Event.current.type != EventType.repaint) {
				return;
			}
			decimal max = view.MaxViewRate;
			decimal min = view.MinViewRate;
			bool recalc = false;

			// Recalculates when the rect, either end of the rate range, or the formatted end time
			// (rounded to the minute when mRound is set) differs from the last calculation.
			if (!mCurrentRect.HasValue || !GameCommon.CompareRect(mCurrentRect.Value, Position)) {
				recalc = true;
			} else if (!this.mMaxValue.HasValue || this.mMaxValue.Value != max) {
				recalc = true;
			} else if (!this.mMinValue.HasValue || this.mMinValue.Value != min) {
				recalc = true;
			} else {
				DateTime calcTime = view.EndDate;
				if (mRound) {
					calcTime = Round(calcTime, TimeSpan.FromMinutes(1));
				}
				string time = calcTime.ToString(TimeFormat);
				if (time != this.mCalcTime) {
					recalc = true;
				}
			}
			if(recalc) {
				Calculate (view, Position);
			}
			Color color1 = GUI.color; 
			int i = 0;
			// Colours are multiplied with the caller's GUI.color, so a faded parent fades the grid
			// too. Minor lines take mLineColor, major lines take mDivisionColor, and labels use
			// the plain colour.
			GUI.color = mLineColor * color1;
			DrawGroup (ref i, 0);
			DrawGroup (ref i, 1);
			GUI.color =  mDivisionColor * color1;
			DrawGroup (ref i, 2);
			DrawGroup (ref i, 3);

			GUI.color = color1;
			// Time labels rest on their bottom centre below the plot; rate labels are left-aligned
			// and vertically centred on their line.
			mFontStyle.alignment = TextAnchor.LowerCenter;
			DrawGroup (ref i, 4);
			mFontStyle.alignment = TextAnchor.MiddleLeft;
			DrawGroup (ref i, 5);
		}

		/// <summary>
		/// One cached line or label. When Text is null, the drawable is drawn with the src subset;
		/// otherwise Text is drawn as a label in dest.
		/// </summary>
		public class DrawEntry
		{
			public Rect dest;

			public Rect src;

			public IGameDrawable drawable;

			public string Text;

			public float interpolator;

			public int groupId;

			public GUIStyle Style;
		}
	}
}
