/*
 * Draws a rate series as a bar graph in Unity's immediate-mode GUI, emitting quads through GL
 * inside material passes. SetGraphData copies the first series' points and resamples them into
 * evenly spaced bars by linear interpolation. Recalculate turns every bar that reaches into the
 * visible window into a screen-space quad, using scales taken from Parent's display time and
 * view-rate range. AssetUpdated grows the live bar or starts a new one, and DrawGraph shifts the
 * quads left by elapsed time each repaint instead of rebuilding them. A vertical mark tracks the
 * mouse by searching outward from the previously selected bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace AssemblyCSharp
{
	public class GUIBarGraphDisplay : GUIGraphGridDisplay
	{
		private PrivotiaApplicationBase mApp;

		private IMaterial mGreenMaterial;

		private IMaterial mRedMaterial;

		private string mMaterialName;

		private string mRedDrawableName;

		private string mGreenDrawableName;

		private bool mIsMain = true;

		/// <summary>
		/// Screen geometry for the bars in view, with the live bar's quad last; rebuilt by
		/// Recalculate, and the first node is dropped once it scrolls past the left edge.
		/// </summary>
		private LinkedList<GUIBarGraphDisplay.BarQuads> mBarQuads = new LinkedList<GUIBarGraphDisplay.BarQuads>();

		/// <summary>
		/// Finished bars in time order; mCurrentBar holds the live bar and is appended here only
		/// when a newer update replaces it.
		/// </summary>
		private List<GraphPoint> mBarInfos = new List<GraphPoint>();

		private List<GraphPoint> mPoints = new List<GraphPoint>();

		private Rect mDestination;

		/// <summary>
		/// Holds the rate span first, then pixels per rate unit once Recalculate divides the
		/// destination height by it.
		/// </summary>
		private float RateToY;

		/// <summary>
		/// Pixels per millisecond; stays zero until a Recalculate gets past its span check, which
		/// UpdateVerticalMark relies on as a guard.
		/// </summary>
		private float TimeToX;

		/// <summary>
		/// Snapshot of Parent's view-rate range at the last Recalculate; AssetUpdated compares
		/// against it to decide on a rebuild.
		/// </summary>
		private decimal mMaxViewRate = decimal.MinValue;

		private decimal mMinViewRate = decimal.MaxValue;

		/// <summary>
		/// Forces a Recalculate on the next repaint after Clear.
		/// </summary>
		private bool mCleared = true;

		private float? mClipTop;

		private float? mClipBottom;

		private bool mFill;

		private float interpY;

		/// <summary>
		/// Texture coordinates for the four quad corners, paired with vertices in MaterialDrawQuad.
		/// </summary>
		private Vector3 a = new Vector3(0f, 0f, 0f);

		private Vector3 b = new Vector3(1f, 0f, 0f);

		private Vector3 c = new Vector3(1f, 1f, 0f);

		private Vector3 d = new Vector3(0f, 1f, 0f);

		private bool mLastIsSet;

		private float mLineThickness;

		private bool mDrawing;

		private DateTime currentStartTime;

		private GraphPoint mCurrentBar;

		/// <summary>
		/// Index in mBarInfos of the first bar drawn; incremented when DrawGraph drops the leading
		/// quad.
		/// </summary>
		private int mMinDisplayedIndex;

		/// <summary>
		/// Starting point of the nearest-bar search, so that small mouse moves scan only a few
		/// bars.
		/// </summary>
		private int mLastSelectedIndex;

		private IGameLanguageResourceLink mGraphRateLink;

		private IGameLanguageResourceLink mGraphTimeLink;

		/// <summary>
		/// Left edge time as of the last Recalculate; quad x positions are measured from it.
		/// </summary>
		private DateTime startTime;

		private Vector2 offset;

		private float timeOffset;

		private string mGraphValueFormat = GameCommon.TailDigitsToFormatOmit(3);

		private DateTime mVerticalMarkLastEndTime;

		private int mVerticalMarkLastIndex;

		public GUIBarGraphDisplay(PrivotiaApplicationBase app, string materialName, string redDrawableName, string greenDrawableName, float lineThickness, bool isMain)
		{
			// Bars default to one minute each.
			this.BarSize = TimeSpan.FromMinutes(1.0);
			this.mRedDrawableName = redDrawableName;
			this.mGreenDrawableName = greenDrawableName;
			this.mMaterialName = materialName;
			this.mIsMain = isMain;
			this.mApp = app;
			this.mLineThickness = lineThickness;
		}

		public TimeSpan BarSize
		{
			get;
			set;
		}

		public int BarCount
		{
			get
			{
				return this.mBarInfos.Count;
			}
		}

		public GraphPoint GetBar(int index)
		{
			return this.mBarInfos[index];
		}

		public int PointCount
		{
			get
			{
				return this.mPoints.Count;
			}
		}

		public GraphPoint GetPoint(int index)
		{
			return this.mPoints[index];
		}

		/// <summary>
		/// Interpolates the rate at a time from mPoints, clamping to the first or last rate outside
		/// their span, and needs at least one point. Example: points 10:00 at 1.0 and 10:04 at 2.0,
		/// time 10:01 gives d 0.25 and rate 1.25. A time exactly on an interior point matches both
		/// neighbouring segments, and both give that point's rate.
		/// </summary>
		private GraphPoint CalcBarFromTime(DateTime time)
		{
			GraphPoint result = new GraphPoint(0m, time);
			if (result.Time <= this.mPoints[0].Time)
			{
				result.Rate = this.mPoints[0].Rate;
			}
			else
			{
				if (result.Time >= this.mPoints[this.mPoints.Count - 1].Time)
				{
					result.Rate = this.mPoints[this.mPoints.Count - 1].Rate;
				}
				else
				{
					for (int i = 1; i < this.mPoints.Count; i++)
					{
						if (result.Time >= this.mPoints[i - 1].Time && result.Time <= this.mPoints[i].Time)
						{
							decimal d = (decimal)((result.Time - this.mPoints[i - 1].Time).TotalMinutes / (this.mPoints[i].Time - this.mPoints[i - 1].Time).TotalMinutes);
							result.Rate = (1m - d) * this.mPoints[i - 1].Rate + d * this.mPoints[i].Rate;
						}
					}
				}
			}
			return result;
		}

		protected override void UpdateVerticalMark()
		{
			if (this.TimeToX == 0f || this.mMinDisplayedIndex >= this.mBarInfos.Count)
			{
				return;
			}
			// Recomputes only when the mouse moved or the graph's end date has shifted by more
			// than two seconds since the mark was last placed.
			if (this.mDeltaMousePosX != 0f || Math.Abs((this.Parent.EndDate - this.mVerticalMarkLastEndTime).TotalMilliseconds) > 2000.0)
			{
				this.CalculateVerticalMarkValues();
			}
		}

		public override void SetGraphData(AppGraphDataBase data)
		{
			this.Clear();
			AppPlatformGraphDataObject appPlatformGraphDataObject = data as AppPlatformGraphDataObject;
			if (appPlatformGraphDataObject == null || appPlatformGraphDataObject.series == null || appPlatformGraphDataObject.series.Length == 0)
			{
				return;
			}
			AppPlatformGraphSeriesObject appPlatformGraphSeriesObject = appPlatformGraphDataObject.series[0];
			for (int i = appPlatformGraphSeriesObject.PointCount(), j = 0; j < i; j++)
			{
				this.mPoints.Add(appPlatformGraphSeriesObject.GetPoint(j));
			}
			if (this.mPoints.Count == 0)
			{
				return;
			}
			// Spreads one bar per point evenly from startTime, the value left by the previous
			// Recalculate, towards the last point's time. Example: 4 points with the last 8
			// minutes after startTime give bars at 0, 2, 4 and 6 minutes.
			double totalMinutes = (this.mPoints[this.mPoints.Count - 1].Time - this.startTime).TotalMinutes;
			for (int k = 0; k < this.mPoints.Count; k++)
			{
				this.mBarInfos.Add(this.CalcBarFromTime(this.startTime.Add(TimeSpan.FromMinutes((double)k / this.mPoints.Count * totalMinutes))));
			}
			this.Recalculate(this.mDestination);
			this.mGraphRateLink = this.mApp.ResourceManager.GetStringResource("GraphRate");
			this.mGraphTimeLink = this.mApp.ResourceManager.GetStringResource("GraphTime");
		}

		public override void AssetUpdated(GraphPoint point)
		{
			base.AssetUpdated(point);
			decimal minViewRate = this.Parent.MinViewRate;
			if (this.mDrawing)
			{
				// Adding BarSize to both sides leaves a plain test of whether the update is later
				// than the live bar's time.
				if (this.mCurrentBar.Time + this.BarSize < point.Time + this.BarSize)
				{
					// The new bar starts at the update's time cut to the minute plus BarSize; for
					// 10:03:25 and one-minute bars that is 10:04:00.
					DateTime time = new DateTime(point.Time.Year, point.Time.Month, point.Time.Day, point.Time.Hour, point.Time.Minute, 0) + this.BarSize;
					this.mBarInfos.Add(this.mCurrentBar);
					this.mCurrentBar = new GraphPoint(point.Rate, time);
					// Appends an empty quad that becomes the new live bar's slot; SetLastCandle
					// below sets its geometry.
					this.AddBar(default(Vector2), default(Vector2), default(Vector2), default(Vector2), false);
				}
				if (!this.Parent.LiveGraph)
				{
					this.SetUTCNow(this.mCurrentBar.Time + this.BarSize);
				}
				this.mCurrentBar.Rate = point.Rate;
				// The live bar's quad spans from its time and rate down to the view minimum at its
				// end time.
				float num = this.mApp.ResourceManager.AdjustDimention(this.mLineThickness);
				Vector2 vector = this.FindPoint(this.mCurrentBar.Time, this.mCurrentBar.Rate);
				Vector2 low = this.FindPoint(this.mCurrentBar.Time + this.BarSize, this.mMinViewRate);
				this.SetLastCandle(vector, low, vector, low, false);
			}
			// A view range wider than the snapshot puts existing quads at stale scales, so
			// everything is rebuilt.
			if (minViewRate < this.mMinViewRate || this.Parent.MaxViewRate > this.mMaxViewRate)
			{
				this.Recalculate(this.mDestination);
			}
		}

		/// <summary>
		/// Updates only the last quad; both parts stay hidden unless open and close are finite and,
		/// on the main graph, near the destination.
		/// </summary>
		private void SetLastCandle(Vector2 low, Vector2 high, Vector2 open, Vector2 close, bool isDown)
		{
			if (this.mBarQuads.Last == null)
			{
				return;
			}
			GUIBarGraphDisplay.BarQuads value = this.mBarQuads.Last.Value;
			value.HighLow.Trim = true;
			value.OpenClose.Trim = true;
			if (this.CheckVectorValue(open) && this.CheckVectorValue(close))
			{
				value.HighLow.Trim = false;
				value.OpenClose.Trim = false;
				value.isDown = isDown;
				this.SetQuadFromVectors(low, high, value.HighLow);
				// Narrows the drawn part around its centre by CandleGraphSpacePercent; open.x 100
				// and close.x 120 at 0.8 give centre 110, half width 8, so 102 to 118.
				float num = (open.x + close.x) * 0.5f;
				float num2 = (close.x - open.x) * 0.5f * this.mApp.Resources.CandleGraphSpacePercent;
				open.x = num - num2;
				close.x = num + num2;
				this.SetQuadFromVectors(open, close, value.OpenClose);
			}
		}

		private void AddBar(Vector2 low, Vector2 high, Vector2 open, Vector2 close, bool isDown)
		{
			GUIBarGraphDisplay.BarQuads barQuads = new GUIBarGraphDisplay.BarQuads();
			barQuads.HighLow = new GUIBarGraphDisplay.Quad();
			barQuads.OpenClose = new GUIBarGraphDisplay.Quad();
			this.mBarQuads.AddLast(barQuads);
			this.SetLastCandle(open, close, open, close, isDown);
		}

		public override void DrawGraph(Rect Destination)
		{
			base.DrawGraph(Destination);
			// GL drawing is done only on the Repaint event and only while Recalculate has left
			// drawing enabled.
			if (!this.mDrawing || Event.current.type != EventType.Repaint)
			{
				return;
			}
			if (this.mCleared)
			{
				this.mCleared = false;
				this.Recalculate(Destination);
			}
			if (this.mBarQuads.Count > 0)
			{
				// Closes any GL batch GLRenderer has open before this graph starts its own.
				GLRenderer.GLEnd();
				// The GUI origin in screen pixels with y flipped for the pixel matrix, then
				// shifted left by the pixels elapsed since startTime, so quads built earlier
				// scroll without a rebuild.
				this.offset = GUIUtility.GUIToScreenPoint(default(Vector2));
				this.offset.y = -this.offset.y;
				DateTime endDate = this.Parent.EndDate;
				this.currentStartTime = endDate - this.Parent.DisplayTime;
				this.timeOffset = (float)((this.currentStartTime - this.startTime).TotalMilliseconds * (double)this.TimeToX);
				if (this.timeOffset < 0f)
				{
					this.timeOffset = 0f;
				}
				this.offset.x -= this.timeOffset;
				// Flooring keeps quad edges on whole pixels.
				this.offset.x = Mathf.Floor(this.offset.x);
				this.offset.y = Mathf.Floor(this.offset.y);
				Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(this.offset.x, this.offset.y, 0f), Quaternion.identity, new Vector3(1f, 1f, 1f));
				Rect rect = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
				// Uses the enclosing scroll list's clip rect when one is active, otherwise the
				// whole screen.
				if (GUIScrollList.CurrentClipRect.HasValue)
				{
					rect = GUIScrollList.CurrentClipRect.Value;
				}
				float? value = null;
				float? value2 = null;
				if (rect.y > Destination.y - this.offset.y)
				{
					value2 = new float?((float)Screen.height - rect.y - this.offset.y);
				}
				if (rect.yMax < Destination.yMax - this.offset.y)
				{
					value = new float?((float)Screen.height - rect.yMax - this.offset.y);
				}
				bool flag = false;
				// Nullable comparison treats NaN, set by Recalculate, as differing from any value,
				// so the first draw after a rebuild always records new clip edges.
				if (this.mClipTop != value || this.mClipBottom != value2)
				{
					this.mClipTop = value;
					this.mClipBottom = value2;
					flag = true;
				}
				// Drops at most one bar per frame: the first one whose right edge lies left of the
				// destination's left edge after the shift.
				if (!this.VerticalClipCandle(this.mBarQuads.First.Value, this.mDestination.x - this.offset.x))
				{
					this.mBarQuads.RemoveFirst();
					this.mMinDisplayedIndex++;
				}
				// Green pass first, then red; each pass draws only the quads with matching isDown.
				this.DrawCandles(false, matrix);
				this.DrawCandles(true, matrix);
			}
			GridDrawer.DrawTop(this.Parent, Destination);
		}

		public override void OnLayout(Rect Destination)
		{
			base.OnLayout(Destination);
			this.mRedMaterial = this.mApp.ResourceManager.GetMaterial(this.mMaterialName, this.mRedDrawableName, default(Rect));
			this.mGreenMaterial = this.mApp.ResourceManager.GetMaterial(this.mMaterialName, this.mGreenDrawableName, default(Rect));
			this.Recalculate(Destination);
		}

		public void Recalculate(Rect Destination)
		{
			// Value format follows the asset's tail digits, defaulting to 3.
			if (this.Parent.AssetInfo != null)
			{
				int num = 3;
				if (this.Parent.AssetInfo.tailDigits.HasValue)
				{
					num = this.Parent.AssetInfo.tailDigits.Value;
				}
				this.mGraphValueFormat = GameCommon.TailDigitsToFormatOmit(num);
			}
			this.mDestination = Destination;
			this.mBarQuads.Clear();
			this.mMinViewRate = this.Parent.MinViewRate;
			this.mMaxViewRate = this.Parent.MaxViewRate;
			this.RateToY = (float)(this.mMaxViewRate - this.mMinViewRate);
			this.mClipTop = new float?(float.NaN);
			this.mClipBottom = new float?(float.NaN);
			this.mDrawing = false;
			// A view range narrower than 1e-5 leaves drawing off, which also avoids dividing by a
			// near-zero span.
			if (this.RateToY < 1E-05f)
			{
				return;
			}
			this.mDrawing = true;
			try
			{
				DateTime endDate = this.Parent.EndDate;
				this.TimeToX = (float)((double)Destination.width / this.Parent.DisplayTime.TotalMilliseconds);
				this.startTime = endDate - this.Parent.DisplayTime;
				this.RateToY = (float)Destination.height / this.RateToY;
				this.interpY = 1f / (float)(this.mMaxViewRate - this.mMinViewRate);
				bool flag = true;
				Vector2? vector = default(Vector2?);
				float num2 = 0f;
				this.mMinDisplayedIndex = -1;
				// One extra pass handles mCurrentBar after the finished bars, so the live bar's
				// quad is always last in mBarQuads.
				for (int i = 0; i < this.mBarInfos.Count + 1; i++)
				{
					GraphPoint graphPoint = this.mCurrentBar;
					if (i < this.mBarInfos.Count)
					{
						graphPoint = this.mBarInfos[i];
					}
					// Bars whose end falls before the left edge get no quad; the first one kept
					// sets mMinDisplayedIndex, which is 0 when none is kept.
					if (graphPoint.Time + this.BarSize >= this.startTime)
					{
						if (this.mMinDisplayedIndex < 0)
						{
							this.mMinDisplayedIndex = i;
						}
						Vector2 value = this.FindPoint(graphPoint.Time, graphPoint.Rate);
						Vector2 low = this.FindPoint(graphPoint.Time + this.BarSize, this.mMinViewRate);
						this.AddBar(value, low, value, low, false);
					}
				}
				if (this.mMinDisplayedIndex == -1)
				{
					this.mMinDisplayedIndex = 0;
				}
			}
			catch
			{
				// Any failure while building quads turns drawing off until the next successful
				// Recalculate.
				this.mDrawing = false;
			}
		}

		public override void Clear()
		{
			base.Clear();
			this.mBarQuads.Clear();
			this.mBarInfos.Clear();
			this.mPoints.Clear();
			this.mCleared = true;
			// Negative snapshots differ from any real view range until the next Recalculate.
			this.mMaxViewRate = -1m;
			this.mMinViewRate = -1m;
		}

		/// <summary>
		/// Converts the normalized mouse x to a time. Example: width 400, position 0.5 and a
		/// 10-minute display give 200 px divided by 400/600000 px per ms, which is 5 minutes after
		/// currentStartTime.
		/// </summary>
		private DateTime TimeFromMousePosX()
		{
			double value = (double)this.mMousePosXNormalized * (double)this.mDestination.width;
			double totalMilliseconds = value / (double)this.TimeToX;
			TimeSpan value2 = TimeSpan.FromMilliseconds(totalMilliseconds);
			return this.currentStartTime + value2;
		}

		private void CalculateVerticalMarkValues()
		{
			DateTime dateTime = this.TimeFromMousePosX();
			int num = this.ClosestVerticalMarkIndex(dateTime);
			// With no usable bar the selection resets and the mark is hidden.
			if (num == -1)
			{
				this.mLastSelectedIndex = 0;
				this.Parent.VerticalMark.DrawPosXNormalized = default(float?);
				return;
			}
			this.mLastSelectedIndex = num;
			double totalMilliseconds = Math.Abs((this.mBarInfos[this.mLastSelectedIndex].Time - dateTime).TotalMilliseconds);
			// A bar more than two BarSizes from the mouse time hides the mark.
			if (totalMilliseconds > this.BarSize.TotalMilliseconds * 2.0)
			{
				this.Parent.VerticalMark.DrawPosXNormalized = default(float?);
			}
			else
			{
				this.Parent.VerticalMark.DrawPosXNormalized = new float?((float)(((this.mBarInfos[num].Time - this.currentStartTime).TotalMilliseconds + this.BarSize.TotalMilliseconds * 0.5) / this.Parent.DisplayTime.TotalMilliseconds));
			}
			GraphPoint graphPoint = this.mBarInfos[num];
			string text = this.mApp.Model.Connection.Time.FormatDateTime(graphPoint.Time, this.mApp.Model.Config.SimpleDateFormat);
			this.Parent.VerticalMark.DrawPosXNormalized = new float?((float)((dateTime - this.currentStartTime).TotalMilliseconds / this.Parent.DisplayTime.TotalMilliseconds));
			// Label combines the localized rate caption, the bar's rate in the tail-digit format,
			// and the localized time caption with the bar's time.
			this.Parent.VerticalMark.StringValues = string.Concat(new object[]
			{
				this.mGraphRateLink.Data,
				": ",
				string.Format(this.mGraphValueFormat, this.mBarInfos[num].Rate),
				" ",
				this.mGraphTimeLink.Data,
				": ",
				this.mBarInfos[num].Time
			});
			this.mVerticalMarkLastEndTime = this.Parent.EndDate;
			this.mVerticalMarkLastIndex = num;
		}

		/// <summary>
		/// Walks from the last selection towards the mouse time until it passes a bar, then returns
		/// whichever of the start, that bar and its neighbour on the start's side lies closest;
		/// ties favour the start. Example: bars at 0 to 3 minutes, start 0, mouse 2.4 gives
		/// distances 2.4, 0.6 and 0.4, so index 2. Returns -1 when fewer than two bars remain from
		/// mMinDisplayedIndex.
		/// </summary>
		private int ClosestVerticalMarkIndex(DateTime mouseTime)
		{
			int num = 1;
			int num2 = this.mBarInfos.Count - 1;
			int num3 = this.mMinDisplayedIndex;
			int num4 = this.mLastSelectedIndex;
			if (this.mLastSelectedIndex > num2 || this.mLastSelectedIndex < num3)
			{
				this.mLastSelectedIndex = num3;
			}
			if (num3 >= num2)
			{
				return -1;
			}
			DateTime time = this.mBarInfos[this.mLastSelectedIndex].Time;
			double num5 = Math.Abs((time - mouseTime).TotalMilliseconds);
			int result = this.mLastSelectedIndex;
			int num6 = this.mLastSelectedIndex;
			if (mouseTime < time)
			{
				for (int i = this.mLastSelectedIndex - 1; i >= num3; i--)
				{
					if (this.mBarInfos[i].Time <= mouseTime)
					{
						result = i;
						num6 = i + 1;
						break;
					}
				}
			}
			else
			{
				for (int j = this.mLastSelectedIndex + 1; j <= num2; j++)
				{
					if (this.mBarInfos[j].Time >= mouseTime)
					{
						result = j;
						num6 = j - 1;
						break;
					}
				}
			}
			double num7 = Math.Abs((this.mBarInfos[num6].Time - mouseTime).TotalMilliseconds);
			double num8 = Math.Abs((this.mBarInfos[result].Time - mouseTime).TotalMilliseconds);
			if (num5 <= num7 && num5 <= num8)
			{
				return this.mLastSelectedIndex;
			}
			if (num7 < num8)
			{
				return num6;
			}
			return result;
		}

		private void DrawCandles(bool isDown, Matrix4x4 matrix)
		{
			IMaterial material = this.mGreenMaterial;
			if (isDown)
			{
				material = this.mRedMaterial;
			}
			// A material that fails to start skips the whole pass.
			if (material.Start())
			{
				GL.PushMatrix();
				// Pixel coordinates with y upward, moved by the scroll offset matrix.
				GL.LoadPixelMatrix();
				GL.MultMatrix(matrix);
				GL.Begin(7);
				GL.SetRevertBackfacing(false);
				foreach (GUIBarGraphDisplay.BarQuads current in this.mBarQuads)
				{
					if (current.isDown == isDown)
					{
						this.MaterialDrawCandle(current);
					}
				}
				GL.End();
				GL.PopMatrix();
			}
		}

		private void ClipQuad(GUIBarGraphDisplay.Quad q)
		{
			q.clipA = q.a;
			q.clipB = q.b;
			q.clipC = q.c;
			q.clipD = q.d;
			q.Trim = false;
		}

		/// <summary>
		/// Fits an axis-aligned box with whole-pixel edges, rounding the top up, and widens a
		/// zero-width box to one pixel so it still shows. Corners run a (max x, min y), b (max x,
		/// max y), c (min x, max y), d (min x, min y).
		/// </summary>
		private void SetQuadFromVectors(Vector2 low, Vector2 high, GUIBarGraphDisplay.Quad q)
		{
			float num = Mathf.Floor(Mathf.Min(low.x, high.x));
			float num2 = Mathf.Floor(Mathf.Min(low.y, high.y));
			float num3 = Mathf.Floor(Mathf.Max(low.x, high.x));
			float num4 = Mathf.Ceil(Mathf.Max(low.y, high.y));
			if (num3 - num < 0.01f)
			{
				num3 += 1f;
			}
			q.a = new Vector2(num3, num2);
			q.b = new Vector2(num3, num4);
			q.c = new Vector2(num, num4);
			q.d = new Vector2(num, num2);
			this.ClipQuad(q);
		}

		/// <summary>
		/// Hides the quad and returns false when its right edge is left of x.
		/// </summary>
		private bool VerticalClipQuad(GUIBarGraphDisplay.Quad q, float x)
		{
			q.Trim = false;
			if (q.b.x < x)
			{
				q.Trim = true;
				return false;
			}
			q.b.x = Math.Max(x, q.b.x);
			q.c.x = Math.Max(x, q.c.x);
			return true;
		}

		private bool VerticalClipCandle(GUIBarGraphDisplay.BarQuads quads, float x)
		{
			bool result = true;
			result = (result && this.VerticalClipQuad(quads.HighLow, x));
			result = (result && this.VerticalClipQuad(quads.OpenClose, x));
			return result;
		}

		/// <summary>
		/// Only the narrowed OpenClose part is emitted for each bar.
		/// </summary>
		private void MaterialDrawCandle(GUIBarGraphDisplay.BarQuads candle)
		{
			this.MaterialDrawQuad(candle.OpenClose);
		}

		/// <summary>
		/// Rejects infinite or NaN coordinates; for the main graph also rejects points more than 20
		/// px above or below the destination once flipped back to GUI y.
		/// </summary>
		private bool CheckVectorValue(Vector3 v)
		{
			if (float.IsInfinity(v.x) || float.IsInfinity(v.y))
			{
				return false;
			}
			if (float.IsNaN(v.x) || float.IsNaN(v.y))
			{
				return false;
			}
			if (this.mIsMain)
			{
				float num = (float)Screen.height - v.y;
				if (num + 20f < this.mDestination.yMin || num - 20f > this.mDestination.yMax)
				{
					return false;
				}
			}
			return true;
		}

		private void MaterialDrawQuad(GUIBarGraphDisplay.Quad q)
		{
			if (q.Trim)
			{
				return;
			}
			GL.TexCoord(this.a);
			GL.Vertex(q.clipD);
			GL.TexCoord(this.b);
			GL.Vertex(q.clipC);
			GL.TexCoord(this.c);
			GL.Vertex(q.clipB);
			GL.TexCoord(this.d);
			GL.Vertex(q.clipA);
		}

		/// <summary>
		/// x is the destination's left edge plus milliseconds since startTime times TimeToX. y
		/// rises from the destination's bottom by RateToY per rate unit and is then flipped for
		/// pixel coordinates. Example: yMax 300, height 200, range 1.0 to 2.0 and rate 1.5 give GUI
		/// y 200.
		/// </summary>
		private Vector2 FindPoint(DateTime time, decimal rate)
		{
			float num = (float)(rate - this.mMinViewRate);
			float y = this.mDestination.yMax - this.RateToY * num;
			float num2 = 1f - num * this.interpY;
			float num3 = (float)((double)this.mDestination.xMin + (time - this.startTime).TotalMilliseconds * (double)this.TimeToX);
			return new Vector2(num3, (float)Screen.height - y);
		}

		/// <summary>
		/// Corner positions with a separately copied set that is the one drawn; Trim hides the
		/// quad.
		/// </summary>
		private class Quad
		{
			public Vector3 a;

			public Vector3 b;

			public Vector3 c;

			public Vector3 d;

			public Vector3 clipA;

			public Vector3 clipB;

			public Vector3 clipC;

			public Vector3 clipD;

			public bool Trim;
		}

		/// <summary>
		/// One bar's two quads; isDown chooses which material pass draws it.
		/// </summary>
		private class BarQuads
		{
			public bool isDown;

			public GUIBarGraphDisplay.Quad HighLow;

			public GUIBarGraphDisplay.Quad OpenClose;
		}
	}
}
