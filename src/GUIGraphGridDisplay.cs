/*
 * Base for graph displays that draw over a grid and follow the pointer. Each lifecycle call goes
 * to the optional GridDrawer once both it and Parent are set. DrawGraph records the pointer's
 * horizontal position and per-frame movement while it is inside the destination, then asks the
 * subclass to refresh the vertical mark; outside, it hides the mark. VerticalGraphMark holds the
 * mark's position and text, and GUIGraphGridDrawer declares the grid settings and drawing steps
 * that subclasses supply.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
    public abstract class GUIGraphGridDisplay : GUIGraphView.GUIGraphDisplay
    {
        public GUIGraphGridDrawer GridDrawer { get; set; }

        /// <summary>
        /// Null while the pointer is outside, so the first sample after entering gives no new
        /// delta.
        /// </summary>
        private float? mMousePosX;
        protected float mDeltaMousePosX;
        protected float mMousePosXNormalized;

        protected GUIGraphGridDisplay()
        {
        }

        protected abstract void UpdateVerticalMark();

        public override void OnLayout(Rect Destination)
        {
            if (GridDrawer != null)
            {
                GridDrawer.OnLayout();
            }
        }

        public override void Clear()
        {
            if (GridDrawer != null && Parent != null)
            {
                GridDrawer.Clear(Parent);
            }
        }

        public override void AssetUpdated(GraphPoint point)
        {
            if (GridDrawer != null && Parent != null)
            {
                GridDrawer.AssetUpdated(point, Parent);
            }
        }

        public override void DrawGraph(Rect Destination)
        {
            Vector2 point = Parent.Game.Input.Position;
            VerticalGraphMark mark = Parent.VerticalMark;

            if (point.x >= Destination.x && point.x <= Destination.xMax &&
                point.y >= Destination.y && point.y <= Destination.yMax)
            {
                if (mMousePosX.HasValue)
                {
                    // Both positions are cut to whole pixels first, so 10.9 to 12.2 counts as a 2
                    // px move.
                    mDeltaMousePosX = (int)point.x - (int)mMousePosX.Value;
                }
                mMousePosX = point.x;
                // Fraction of the width from the left edge; x 250 with a destination at 100 and
                // 300 wide gives 0.5.
                mMousePosXNormalized = (point.x - Destination.x) / Destination.width;
                UpdateVerticalMark();
            }
            else
            {
                mMousePosX = null;
                Parent.VerticalMark.DrawPosXNormalized = null;
            }

            if (GridDrawer != null && Parent != null)
            {
                // The grid is drawn after the mark update, so subclasses draw their content over
                // it.
                GridDrawer.DrawGrid(Parent, Destination);
            }
        }

        public override void Refresh()
        {
            if (GridDrawer != null && Parent != null)
            {
                GridDrawer.Refresh(Parent);
            }
        }
    }

    //info for the vertical line that is selected by hovering over the graph
    public class VerticalGraphMark
    {
        /// <summary>
        /// Fraction of the graph width where the line is drawn; null hides it.
        /// </summary>
        public float? DrawPosXNormalized { get; set; }
        public string StringValues { get; set; }

        public void Reset()
        {
            DrawPosXNormalized = null;
            StringValues = String.Empty;
        }
    }

    public abstract class GUIGraphGridDrawer
    {
        #region Properties

        public TimeSpan GridTimeSkip { get; set; }
        public decimal GridRateSkip { get; set; }

        protected int mTailDigits;
        public int TailDigits
        {
            get { return mTailDigits; }
            set 
            { 
                mTailDigits = value; 
                // The format is rebuilt on every set, so it always matches the digit count.
                mTailFormat = GameCommon.TailDigitsToFormat(mTailDigits);
            }
        }

        protected string mTailFormat;

        public int InnerDivisionsX { get; set; }
        public int InnerDivisionsY { get; set; }

        //Distance between sub lines
        public float InnerPixelWidthX { get; set; }
        public float InnerPixelWidthY { get; set; }

        //Distance each grid cell
        public float PixelWidthX { get; set; }
        public float PixelWidthY { get; set; }

        public String TimeFormat { get; set; }

        public GameFontInfo FontInfo { get; set; }

        #endregion

        public abstract void Refresh(GUIGraphView view);
        public abstract void Clear(GUIGraphView view);
        public abstract void AssetUpdated(GraphPoint point, GUIGraphView view);
        public abstract void OnLayout();     
        public abstract void DrawGrid(GUIGraphView view, Rect Position);
        public abstract void DrawTop(GUIGraphView view, Rect Position);
    }


}
