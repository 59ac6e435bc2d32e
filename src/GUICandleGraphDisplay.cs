/*
 * Draws a candlestick price chart with Unity's immediate-mode GL calls. SetGraphData loads the
 * finished candles and keeps the last one apart as the candle in progress. Recalculate turns each
 * visible candle into two screen-pixel quads: a wick from high to low and a body from open to
 * close. AssetUpdated grows or starts the candle in progress from live prices. On each repaint
 * DrawGraph shifts the cached quads by the scroll since the last Recalculate, drops one candle
 * that has left the view, and draws candles whose open exceeds close in red and the rest in green.
 * Hovering copies the nearest candle's values into the parent's vertical mark.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

namespace AssemblyCSharp
{
    public class GUICandleGraphDisplay : GUIGraphGridDisplay
    {
        /// <summary>
        /// One axis-aligned rectangle in bottom-up pixel space; SetQuadFromVectors puts a at
        /// right-bottom, b at right-top, c at left-top and d at left-bottom.
        /// </summary>
        class Quad
        {
            public Vector3 a;
            public Vector3 b;
            public Vector3 c;
            public Vector3 d;

            /// <summary>
            /// Corners actually sent to GL; ClipQuad fills them from a..d.
            /// </summary>
            public Vector3 clipA;
            public Vector3 clipB;
            public Vector3 clipC;
            public Vector3 clipD;

            /// <summary>
            /// When true, MaterialDrawQuad skips the quad.
            /// </summary>
            public bool Trim;
        }
        class CandleQuads
        {
            /// <summary>
            /// True when open exceeds close; DrawCandles uses it to choose the red material.
            /// </summary>
            public bool isDown = false;
            public Quad HighLow;
            public Quad OpenClose;
        }

        private PrivotiaApplicationBase mApp;
        IMaterial mGreenMaterial;
        IMaterial mRedMaterial;
        string mMaterialName;
        string mRedDrawableName;
        string mGreenDrawableName;
        bool mIsMain = true;

        /// <summary>
        /// Quads for displayed candles in time order; the first node belongs to
        /// mCandels[mMinDisplayedIndex], and DrawGraph keeps the two in step when it removes a
        /// node.
        /// </summary>
        LinkedList<CandleQuads> mCandleQuads = new LinkedList<CandleQuads>();

        /// <summary>
        /// Finished candles only; the candle in progress lives in mCurrentCandle until AssetUpdated
        /// starts a newer one.
        /// </summary>
        List<AppPlatformCandleInfo> mCandels = new List<AppPlatformCandleInfo>();

        Rect mDestination;

        /// <summary>
        /// Pixels per unit of rate after Recalculate (the rate range first, then height divided by
        /// it); TimeToX is pixels per millisecond.
        /// </summary>
        float RateToY;
        float TimeToX;

        decimal mMaxViewRate = decimal.MinValue;
        decimal mMinViewRate = decimal.MaxValue;

        bool mCleared = true;
        float? mClipTop = null;
        float? mClipBottom = null;

        bool mFill = false;
        float interpY;
        /// <summary>
        /// Texture coordinates of a unit square, paired with quad corners in MaterialDrawQuad.
        /// </summary>
        Vector3 a = new Vector3(0, 0, 0);
        Vector3 b = new Vector3(1, 0, 0);
        Vector3 c = new Vector3(1, 1, 0);
        Vector3 d = new Vector3(0, 1, 0);

        Vector2 offset;
        float timeOffset;
        bool mLastIsSet = false;
        float mLineThickness;
        bool mDrawing = false;
        DateTime currentStartTime;
        AppPlatformCandleInfo mCurrentCandle;
        /// <summary>
        /// Index in mCandels of the first candle that Recalculate found still visible; it equals
        /// the count when only the candle in progress is shown.
        /// </summary>
        int mMinDisplayedIndex = -1;
        int mLastSelectedIndex = 0;
        StringBuilder mBuilder = new StringBuilder();
        string mGraphValueFormat = GameCommon.TailDigitsToFormatOmit(3);
        bool firstCandle = false;

        DateTime mVerticalMarkLastEndTime = new DateTime();
        int mVerticalMarkLastIndex = 0;
        protected IGameLanguageResourceLink mGraphOpenLink;
        protected IGameLanguageResourceLink mGraphHighLink;
        protected IGameLanguageResourceLink mGraphLowLink;
        protected IGameLanguageResourceLink mGraphCloseLink;
        protected IGameLanguageResourceLink mGraphTimeLink;
        DateTime startTime;

        public GUICandleGraphDisplay(PrivotiaApplicationBase app, string materialName, string redDrawableName, string greenDrawableName, float lineThickness, bool isMain)
        {
            CandleSize = TimeSpan.FromMinutes(1.0);
            mRedDrawableName = redDrawableName;
            mGreenDrawableName = greenDrawableName;
            mMaterialName = materialName;
            mIsMain = isMain;
            mApp = app;
            mLineThickness = lineThickness;
        }

        public int CandlesCount()
        {
            return mCandels.Count;
        }

        protected override void UpdateVerticalMark()
        {
            // TimeToX stays zero until Recalculate has run, and an index at or past the count
            // means no finished candle is on screen.
            if (TimeToX == 0 || mMinDisplayedIndex >= mCandels.Count)
            {
                return;
            }

            // The search runs only when the pointer moved sideways or the view's end time drifted
            // more than two seconds since the last result, so a still pointer does no work per
            // frame.
            if (mDeltaMousePosX != 0 || Math.Abs((Parent.EndDate - mVerticalMarkLastEndTime).TotalMilliseconds) > 2000)
            {
                CalculateVerticalMarkValues();
            }
        }

        private DateTime TimeFromMousePosX()
        {
            // Pixels from the left edge divided by pixels per millisecond give the time offset; at
            // 10 px per minute (1/6000 px/ms) on a 600 px graph, a pointer at 0.5 is 300 px, or
            // 1,800,000 ms = 30 minutes after currentStartTime.
            var graphX = mMousePosXNormalized * mDestination.width;
            var timeOffsetMs = graphX / TimeToX;
            return currentStartTime + TimeSpan.FromMilliseconds(timeOffsetMs);
        }

        /// <summary>
        /// Searches outward from the last selected candle, so small pointer moves need short scans.
        /// It finds the two candles bracketing the mouse time and returns the closer one, keeping
        /// the previous index when it is at least as close. Candles 10:00, 10:01 and 10:02 with
        /// last index 0 and mouse 10:01:40 give iMin 2 (20 s away) and iMax 1 (40 s), so 2 is
        /// returned.
        /// </summary>
        private int ClosestVerticalMarkIndex(DateTime mouseTime)
        {
            var max = mCandels.Count - 1;
            var min = mMinDisplayedIndex;

            // A stale index from before a Clear or scroll is pulled back to the first visible
            // candle.
            if(mLastSelectedIndex > max ||
               mLastSelectedIndex < min)
            {
                mLastSelectedIndex = min;
            }
            
            // With one or no candle from the first visible index on, there is nothing to choose
            // between and -1 tells the caller to hide the mark.
            if (min >= max)
            {
                return -1;
            }

            var initialTime = mCandels[mLastSelectedIndex].Time;
            var initalDist = Math.Abs((initialTime - mouseTime).TotalMilliseconds);
            var iMin = mLastSelectedIndex;
            var iMax = mLastSelectedIndex;
            if (mouseTime < initialTime)
            {
                // Going backward, the first candle at or before the mouse time and its successor
                // bracket it.
                for (int i=mLastSelectedIndex-1;i>=min;--i)
                {
                    if (mCandels[i].Time <= mouseTime)
                    {
                        iMin = i;
                        iMax = i+1;
                        break;
                    }
                }
            }
            else
            {
                // Going forward, the first candle at or after the mouse time and its predecessor
                // bracket it; if no bracket is found both stay on the last index.
                for (int i = mLastSelectedIndex + 1; i <= max; ++i)
                {
                    if (mCandels[i].Time >= mouseTime)
                    {
                        iMin = i;
                        iMax = i-1;
                        break;
                    }
                }
            }
            
            var hMax = Math.Abs((mCandels[iMax].Time - mouseTime).TotalMilliseconds);
            var hMin = Math.Abs((mCandels[iMin].Time - mouseTime).TotalMilliseconds);
            if (initalDist <= hMax && initalDist <= hMin)
            {
                return mLastSelectedIndex;
            }
            
            // On equal distances the candle found by the scan (iMin) wins.
            if(hMax < hMin)
            {
                return iMax;
            }

            return iMin;
        }

        private void CalculateVerticalMarkValues()
        {
            var mouseTime = TimeFromMousePosX();
            var markIndex = ClosestVerticalMarkIndex(mouseTime);

            if (markIndex == -1)
            {
                mLastSelectedIndex = 0;
                Parent.VerticalMark.DrawPosXNormalized = null;
                return;
            }
            
            mLastSelectedIndex = markIndex;
            var markTime = mCandels[mLastSelectedIndex].Time;
            var timeDist = Math.Abs((markTime - mouseTime).TotalMilliseconds);

            // A pointer more than two candle widths from the nearest candle hides the line, yet
            // the text below is still rebuilt for that candle.
            if (timeDist > CandleSize.TotalMilliseconds*2)
            {
                Parent.VerticalMark.DrawPosXNormalized = null;
            }
            else
            {
                // Adding half a candle centres the line on the candle; with currentStartTime
                // 10:00, a candle at 10:15, one-minute candles and a 60-minute view, the result is
                // 15.5 / 60 ≈ 0.258.
                Parent.VerticalMark.DrawPosXNormalized = (float)(((mCandels[markIndex].Time - currentStartTime).TotalMilliseconds + CandleSize.TotalMilliseconds * 0.5) / Parent.DisplayTime.TotalMilliseconds);
            }

            var c = mCandels[markIndex];
            // The labels come from the links that SetGraphData loads, so SetGraphData must run
            // before a mark can be built.
            mBuilder.Length = 0;
            mBuilder.Append(mGraphOpenLink.Data + ": ");
            mBuilder.Append(String.Format(mGraphValueFormat, c.Open));
            mBuilder.Append(" " + mGraphHighLink.Data + ": ");
            mBuilder.Append(String.Format(mGraphValueFormat, c.High));
            mBuilder.Append(" " + mGraphLowLink.Data + ": ");
            mBuilder.Append(String.Format(mGraphValueFormat, c.Low));
            mBuilder.Append(" " + mGraphCloseLink.Data + ": ");
            mBuilder.Append(String.Format(mGraphValueFormat, c.Close));
            mBuilder.Append(" " + mGraphTimeLink.Data + ": ");
            var displayTime = mApp.Model.Connection.Time.FormatDateTime(c.Time, mApp.Model.Config.SimpleDateFormat);
            mBuilder.AppendFormat(mGraphValueFormat, displayTime);
            Parent.VerticalMark.StringValues = mBuilder.ToString();
            // Saved so UpdateVerticalMark can tell when the view has moved far enough to refresh
            // the text.
            mVerticalMarkLastEndTime = Parent.EndDate;
            mVerticalMarkLastIndex = markIndex;
        }

        public TimeSpan CandleSize{get; set;}

        public int CandleCount
        {
            get { return mCandels.Count; }
        }

        public AppPlatformCandleInfo GetCandle(int index)
        {
            return mCandels[index];
        }

        void ClipQuad(Quad q)
        {
            q.clipA = q.a;
            q.clipB = q.b;
            q.clipC = q.c;
            q.clipD = q.d;
            q.Trim = false;
        }

        /// <summary>
        /// Snaps the rectangle spanned by two points to whole pixels, rounding the top up and the
        /// other edges down. A width under 0.01 px grows to 1 px so thin wicks stay visible: (10.4,
        /// 20.7) and (10.6, 50.2) become left 10, right 11, bottom 20, top 51.
        /// </summary>
        void SetQuadFromVectors(Vector2 low, Vector2 high, Quad q)
        {
            var left   = Mathf.Floor(Mathf.Min(low.x, high.x));
            var bottom = Mathf.Floor(Mathf.Min(low.y, high.y));
            var right  = Mathf.Floor(Mathf.Max(low.x, high.x));
            var top    = Mathf.Ceil(Mathf.Max(low.y, high.y));
            if (right - left < 0.01f)
            {
                right++;
            }
            q.a = new Vector2(right, bottom);
            q.b = new Vector2(right, top);
            q.c = new Vector2(left, top);
            q.d = new Vector2(left, bottom);

            ClipQuad(q);
        }

        /// <summary>
        /// Returns false and marks the quad trimmed when its right edge lies left of x; otherwise
        /// it moves the top corners to at least x.
        /// </summary>
        private bool VerticalClipQuad(Quad q, float x)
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

        private bool VerticalClipCandle(CandleQuads quads, float x)
        {
            bool r = true;
            // The && short-circuits, so once the wick is past the edge the body is not tested.
            r = r && VerticalClipQuad(quads.HighLow, x);
            r = r && VerticalClipQuad(quads.OpenClose, x);
            return r;
        }
        
        /// <summary>
        /// Rebuilds the geometry of the newest quad pair. Any point that is infinite, NaN or (for
        /// the main display) more than 20 px above or below the destination hides the whole candle.
        /// </summary>
        private void SetLastCandle(Vector2 low, Vector2 high, Vector2 open, Vector2 close, bool isDown)
        {
            if (mCandleQuads.Last == null) return;
            var quads = mCandleQuads.Last.Value;
            quads.HighLow.Trim = true;
            quads.OpenClose.Trim = true;
            if (CheckVectorValue(low) &&
                CheckVectorValue(high) &&
                CheckVectorValue(open) &&
                CheckVectorValue(close))
            {
                quads.HighLow.Trim = false;
                quads.OpenClose.Trim = false;
                quads.isDown = isDown;
                SetQuadFromVectors(low, high, quads.HighLow);
                // The body is narrowed about its centre by CandleGraphSpacePercent to leave a gap
                // between neighbours; open.x 100, close.x 110 and 0.8 give 101 to 109.
                var middle = (open.x + close.x) * 0.5f;
                var halfWidth = (close.x - open.x) * 0.5f * mApp.Resources.CandleGraphSpacePercent;
                open.x = middle - halfWidth;
                close.x = middle + halfWidth;
                SetQuadFromVectors(open, close, quads.OpenClose);
            }
            
        }
        /// <summary>
        /// The quad pair is appended before SetLastCandle so that SetLastCandle, which works on the
        /// last node, fills this new pair.
        /// </summary>
        private void AddCandle(Vector2 low, Vector2 high, Vector2 open, Vector2 close, bool isDown)
        {
            var quads = new CandleQuads();
            quads.HighLow = new Quad();
            quads.OpenClose = new Quad();

            mCandleQuads.AddLast(quads);

            SetLastCandle(low, high, open, close, isDown);
        }

        void MaterialDrawCandle(CandleQuads candle)
        {
            MaterialDrawQuad(candle.HighLow);
            MaterialDrawQuad(candle.OpenClose);
        }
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
            
            if(mIsMain)
            {
                // Points are stored bottom-up, so the y is turned back into GUI space before
                // comparing with the destination.
                var y = Screen.height - v.y;
                if( y + 20 < mDestination.yMin ||
                    y - 20 > mDestination.yMax)
                {
                    return false;
                }
            }

            return true;
        }

        void MaterialDrawQuad(Quad q)
        {
            if (q.Trim)
            {
                return;
            }

            // Corners are sent left-bottom, left-top, right-top, right-bottom, each after its
            // texture coordinate.
            GL.TexCoord(a);
            GL.Vertex(q.clipD);
            GL.TexCoord(b);
            GL.Vertex(q.clipC);
            GL.TexCoord(c);
            GL.Vertex(q.clipB);
            GL.TexCoord(d);
            GL.Vertex(q.clipA);
        }

        /// <summary>
        /// One material per GL batch, so green and red candles need separate passes over the same
        /// list; nothing is drawn when the material fails to start.
        /// </summary>
        void DrawCandles(bool isDown, Matrix4x4 matrix)
        {
            var mat = mGreenMaterial;
            if (isDown)
            {
                mat = mRedMaterial;
            }
            if (mat.Start())
            {

                GL.PushMatrix();
                // Quads are in bottom-up screen pixels, so the pixel matrix plus the translation
                // maps them straight to the screen.
                GL.LoadPixelMatrix();
                GL.MultMatrix(matrix);

                GL.Begin(GL.QUADS);

                GL.SetRevertBackfacing(false);

                foreach (var pa in mCandleQuads)
                {
                    if (pa.isDown == isDown)
                    {
                        MaterialDrawCandle(pa);
                    }
                }

                GL.End();

                GL.PopMatrix();
            }
        }

        public override void DrawGraph(Rect Destination)
        {
            // The base call updates the mouse state and vertical mark and draws the grid before
            // the candles go on top.
            base.DrawGraph(Destination);

            if (!mDrawing) return;
            
            if (Event.current.type != EventType.Repaint)
            {
                return;
            }

            // Set by Clear, so the first repaint after new data rebuilds the quads with the
            // current destination.
            if (mCleared)
            {
                mCleared = false;
                Recalculate(Destination);
            }

            if (mCandleQuads.Count > 0)
            {
                //Stop any other rendering
                GLRenderer.GLEnd();
                //Set Offset

                offset = GUIUtility.GUIToScreenPoint(new Vector2(0f, 0f));
                // Quad y values grow upward from the screen bottom while GUI offsets grow
                // downward, so the offset's sign is flipped.
                offset.y *= -1f;

                var endTime = Parent.EndDate;
                currentStartTime = endTime - Parent.DisplayTime;
                // Pixels the view has scrolled since Recalculate captured startTime; shifting by
                // it moves every cached quad left without rebuilding them.
                timeOffset = (float)((currentStartTime - startTime).TotalMilliseconds * TimeToX);
                if (timeOffset < 0)
                {
                    timeOffset = 0;
                }

                offset.x -= timeOffset;

                // Quad edges are whole pixels, so a whole-pixel offset keeps them sharp.
                offset.x = Mathf.Floor(offset.x);
                offset.y = Mathf.Floor(offset.y);

                var matrix = Matrix4x4.TRS(new Vector3(offset.x, offset.y, 0), Quaternion.identity, new Vector3(1, 1, 1));

                //Set Clip
                var clipRect = new Rect(0f, 0f, Screen.width, Screen.height);
                if (GUIScrollList.CurrentClipRect != null)
                {
                    clipRect = GUIScrollList.CurrentClipRect.Value;
                }

                float? clipTop = null;
                float? clipBottom = null;
                // Each bound is set only when the scroll list's clip rectangle cuts into the
                // destination, converted into the quads' bottom-up, offset space.
                if (clipRect.y > Destination.y - offset.y)
                {
                    clipBottom = Screen.height - clipRect.y - offset.y;
                }

                if (clipRect.yMax < Destination.yMax - offset.y)
                {
                    clipTop = Screen.height - clipRect.yMax - offset.y;
                }

                bool clipChanged = false;
                if (mClipTop != clipTop || mClipBottom != clipBottom)
                {
                    mClipTop = clipTop;
                    mClipBottom = clipBottom;
                    clipChanged = true;
                }

                // Only the oldest candle is tested, so at most one candle leaves per repaint;
                // removing it advances mMinDisplayedIndex to keep the list and the index aligned.
                if (!VerticalClipCandle(mCandleQuads.First.Value, mDestination.x - offset.x))
                {
                    mCandleQuads.RemoveFirst();
                    mMinDisplayedIndex++;
                }

                // Green first, then red, so red candles are drawn over green where they overlap.
                DrawCandles(false, matrix);
                DrawCandles(true, matrix);

            }
            
            // Drawn last so the grid's top layer sits over the candles.
            GridDrawer.DrawTop(Parent, Destination);
        }
        public override void OnLayout(Rect Destination)
        {
            base.OnLayout(Destination);
            mRedMaterial = mApp.ResourceManager.GetMaterial(mMaterialName, mRedDrawableName, new Rect(0f, 0f, 0f, 0f));
            mGreenMaterial = mApp.ResourceManager.GetMaterial(mMaterialName, mGreenDrawableName, new Rect(0f, 0f, 0f, 0f));
            Recalculate(Destination);
        }

        /// <summary>
        /// Maps a time and rate to bottom-up screen pixels: x runs from xMin at startTime, and y
        /// rises from yMax at the minimum rate before Screen.height flips it.
        /// </summary>
        Vector2 FindPoint(DateTime time, decimal rate)
        {
            var rateF = (float)(rate - mMinViewRate);

            var rateOffset = RateToY * rateF;
            var mY = mDestination.yMax - rateOffset;

            float ratio = 1f - rateF * interpY;

            var mX = (float)(mDestination.xMin + (time - startTime).TotalMilliseconds * TimeToX);
            return new Vector2(mX, Screen.height - mY);
        }

        /// <summary>
        /// Rebuilds every quad from the candle data for the given destination. Scales come from the
        /// parent's rate range and display time, and drawing is switched off when the range is
        /// under 0.00001 or any step throws.
        /// </summary>
        public void Recalculate(Rect Destination)
        {
            if (Parent.AssetInfo != null)
            {
                int numDig = 3;
                if (Parent.AssetInfo.tailDigits != null)
                {
                    // Without tail digits from the asset, three digits are used.
                    numDig = (int)Parent.AssetInfo.tailDigits;
                }
                mGraphValueFormat = GameCommon.TailDigitsToFormatOmit(numDig);
            }

            mDestination = Destination;
            mCandleQuads.Clear();
            mMinViewRate = Parent.MinViewRate;
            mMaxViewRate = Parent.MaxViewRate;
            RateToY = (float)(mMaxViewRate - mMinViewRate);
            mClipTop = float.NaN;
            mClipBottom = float.NaN;
            mDrawing = false;
            if (RateToY < .00001f) return;

            mDrawing = true;
            try
            {

                var endTime = Parent.EndDate;
                // Pixels per millisecond; a 600 px graph over 60 minutes gives 1/6000, or 10 px
                // per minute.
                TimeToX = (float)(Destination.width / Parent.DisplayTime.TotalMilliseconds);
                startTime = endTime - Parent.DisplayTime;
                RateToY = Destination.height / RateToY;

                interpY = 1f / (float)(mMaxViewRate - mMinViewRate);
                var lineThickness = mApp.ResourceManager.AdjustDimention(mLineThickness);
                bool mfirst = true;
                Vector2? lastPoint = null;
                float lastX = 0;

                TimeSpan halfCandleSize = TimeSpan.FromMinutes(CandleSize.TotalMinutes / 2.0);

                mMinDisplayedIndex = -1;

                // The extra pass at i == Count handles the candle in progress, which is skipped
                // when null.
                for(int i=0;i<=mCandels.Count;++i)
                {
                    var c = mCurrentCandle;
                    if (i < mCandels.Count)
                    {
                        c = mCandels[i];
                    }
                    if (c == null)
                    {
                        continue;
                    }
                    // Candles that end before the view starts are skipped; the first one kept sets
                    // mMinDisplayedIndex.
                    if (c.Time + CandleSize < startTime)
                    {
                        continue;
                    }

                    if (mMinDisplayedIndex < 0)
                    {
                        mMinDisplayedIndex = i;
                    }

                    // The wick sits at the candle's midpoint, widened by the line thickness; the
                    // body spans the candle's start to its end.
                    var cTime = c.Time + halfCandleSize;
                    var high = FindPoint(cTime, c.High);
                    var low = FindPoint(cTime, c.Low);
                    high.x -= lineThickness * .5f;
                    low.x += lineThickness * .5f;
                    var open = FindPoint(c.Time, c.Open);
                    var close = FindPoint(c.Time + CandleSize, c.Close);

                    AddCandle(low, high, open, close, (c.Open > c.Close));
                }
                // Nothing visible falls back to index 0.
                if(mMinDisplayedIndex == -1)
                {
                    mMinDisplayedIndex = 0;
                }
            }
            catch
            {
                // Any failure leaves the graph hidden until a later Recalculate succeeds.
                mDrawing = false;
            }


        }

        public override void Clear()
        {
            base.Clear();
            mCandleQuads.Clear();
            mCandels.Clear();
            // The sentinel extremes make any real view range count as new in AssetUpdated, and
            // mCleared makes the next repaint rebuild.
            mCleared = true;
            mCurrentCandle = null;
            mMaxViewRate = decimal.MinValue;
            mMinViewRate = decimal.MaxValue;
        }

        public override void SetGraphData(AppGraphDataBase data)
        {
            Clear();
            AppPlatformCandleGraphDataObject d = data as AppPlatformCandleGraphDataObject;
            // Data of the wrong type or with no series leaves the graph empty after the Clear.
            if (d == null || d.series == null || d.series.Length == 0)
            {
                return;
            }
            var s = d.series[0];
            // Only the first series is read; mCurrentCandle ends up as its last candle, or null
            // when it has none.
            for (int i = s.PointCount(), x = 0; x < i; x++)
            {
                mCandels.Add(mCurrentCandle = s.GetCandle(x));
            }
            mCandels.Remove(mCurrentCandle); // the candle in progress is drawn apart from the finished ones, as AssetUpdated keeps it
            // Uses the destination from the last layout, since the caller passes none.
            Recalculate(mDestination);

            mGraphOpenLink = mApp.ResourceManager.GetStringResource("GraphOpen");
            mGraphHighLink = mApp.ResourceManager.GetStringResource("GraphHigh");
            mGraphLowLink = mApp.ResourceManager.GetStringResource("GraphLow");
            mGraphCloseLink = mApp.ResourceManager.GetStringResource("GraphClose");
            mGraphTimeLink = mApp.ResourceManager.GetStringResource("GraphTime");
            firstCandle = true;
        }

        public override void Refresh()
        {
            base.Refresh();
            Recalculate(mDestination);
        }

        public override void AssetUpdated(GraphPoint point)
        {
            base.AssetUpdated(point);
            var lastMin = Parent.MinViewRate;
            if (mDrawing)
            {
                // A price is added to the current candle until its time passes the candle's end;
                // then a new candle starts.
                if (mCurrentCandle == null || (mCurrentCandle != null && mCurrentCandle.Time + CandleSize < point.Time))
                {
                    //Create a new candle
                    var candleTime = new DateTime(point.Time.Year, point.Time.Month, point.Time.Day, point.Time.Hour, point.Time.Minute, 0);

                    if (mCurrentCandle != null)
                    {
                        mCandels.Add(mCurrentCandle);
                    }

                    mCurrentCandle = new AppPlatformCandleInfo(point.Rate, point.Rate, point.Rate, point.Rate, candleTime);

                    // Placeholder quads for the new candle; SetLastCandle below fills them with
                    // real geometry.
                    AddCandle(new Vector2(), new Vector2(), new Vector2(), new Vector2(), false);
                }

                if(!Parent.LiveGraph)
                {
                    SetUTCNow(mCurrentCandle.Time + CandleSize);
                }
                mCurrentCandle.UpdateCandle(point.Rate);


                // Same geometry as in Recalculate, applied to the candle in progress only.
                var lineThickness = mApp.ResourceManager.AdjustDimention(mLineThickness);
                TimeSpan halfCandleSize = TimeSpan.FromMinutes(CandleSize.TotalMinutes / 2.0);
                var cTime = mCurrentCandle.Time + halfCandleSize;
                var high = FindPoint(cTime, mCurrentCandle.High);
                var low = FindPoint(cTime, mCurrentCandle.Low);
                high.x -= lineThickness * .5f;
                low.x += lineThickness * .5f;
                var open = FindPoint(mCurrentCandle.Time, mCurrentCandle.Open);
                var close = FindPoint(mCurrentCandle.Time + CandleSize, mCurrentCandle.Close);

                SetLastCandle(low, high, open, close, (mCurrentCandle.Open > mCurrentCandle.Close));

            }

            // A new view extreme changes the scale of every candle, so all quads are rebuilt.
            // Because this check runs even when drawing is off, a widened range can turn drawing
            // back on.
            if (lastMin < mMinViewRate || Parent.MaxViewRate > mMaxViewRate)
            {
                //New Min or Max
                Recalculate(mDestination);
                return;
            }
        }
    }
}
