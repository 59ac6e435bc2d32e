/*
 * Stacks two children vertically with a draggable handle between them. The split is stored as the
 * top child's fraction of the combined height and stays unset until the first handle release, so
 * the layout's original rectangles are used until then. With one child, that child fills the panel
 * and the handle is hidden.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIHorizontalSplitPanel : GUISplitPanel
	{
		public GUIHorizontalSplitPanel (PrivotiaApplicationBase app, string name, string layout) : base (app, name, layout)
		{
		}

		protected override int Capacity {
			get { return 2; }
		}

		public bool Locked {get;set;}
		
		private float mOriginalAmount;
		/// <summary>
		/// The top child's fraction of the total height; null until the user drags.
		/// </summary>
		private float? mAmount;
		
		
		protected override void CalculateRects (Rect?[] originals)
		{
			Rect? top = originals[0];
			Rect? bottom = originals[1];
			
			if (top == null && bottom == null)
			{
				return;
			}
			
			if (top == null)
			{
				DoOneRect(originals,1);
			}
			else if (bottom == null)
			{
				DoOneRect(originals,0);
			}
			else
			{
				DoTwoRects(originals);
			}
			
		}
		
		private float mTotalHeight = 1;
		
		protected override void OnGrabHandle (Vector2 position)
		{

		}
		
		protected override void OnMoveHandle (Vector2 start, Vector2 current)
		{
		}
		
		/// <summary>
		/// Converts the drag distance into a fraction of the height and adds it to the current
		/// split, clamped to 0.1–0.9. With a total of 400 and a 0.5 split, dragging 80 down gives
		/// 0.7. Max(1, …) guards against dividing by a zero height.
		/// </summary>
		protected override void OnReleaseHandle (Vector2 start, Vector2 current)
		{
			if (Locked == false)
			{
				float val = mOriginalAmount;
				if (mAmount != null)
				{
					val = mAmount.Value;
				}
				
				float delta = (current.y - start.y) / Math.Max(1,mTotalHeight);
				
				mAmount = Mathf.Clamp(val + delta,0.1f,0.9f);
			}
		}
		
		private void DoTwoRects(Rect?[] originals)
		{
			Rect top = originals[0].Value;
			int topIndex = 0;
			
			Rect bottom = originals[1].Value;
			int bottomIndex = 1;
			
			// Before any drag, both children keep their original rectangles.
			if (mAmount == null)
			{
				SetModifiedRect(0,top);
				SetModifiedRect(1,bottom);
			}
			
			// The children are swapped when slot 0 lies below slot 1, so "top" is always the upper
			// rectangle.
			if (top.y > bottom.y)
			{
				topIndex = 1;
				bottomIndex = 0;
				Rect temp = top;
				top = bottom;
				bottom = temp;
			}
			
			// The handle covers the gap between the children, at least 5 high.
			float handleHeight = Math.Max(5,bottom.yMin - top.yMax);
			
			Rect handleRect = new Rect(Position.x,top.yMax,Position.width,handleHeight);
			SetHandleRect(handleRect);
			
			float total = bottom.yMax - top.yMin;
			mTotalHeight = total;

			if (total <= 1)
			{
				mOriginalAmount = 0;
			}
			else
			{
				mOriginalAmount = top.height / total;
			}
			
			if (mAmount == null)
			{
				return;
			}
			
			
			// The split line sits at the given fraction of the total. With yMin 0, total 400 and
			// 0.7, the top ends at 280 and the bottom starts at 280 plus the handle height; the
			// bottom's own yMax is unchanged.
			float spot = top.yMin + total * mAmount.Value;
			
			top.yMax = spot;
			bottom.yMin = spot + handleHeight;
			
			
			SetModifiedRect(topIndex,top);
			SetModifiedRect(bottomIndex,bottom);
			
		}
		
		private void DoOneRect(Rect?[] originals, int index)
		{
			SetHandleRect(new Rect());
			SetModifiedRect(index,Position);
		}
		
		public override string GUIType {
			get {
				return "HorizontalSplitPanel";
			}
		}
	}
}
