/*
 * Splits two child rects side by side along x with a drag handle between them. The first handle
 * release turns on a stored split ratio that overrides the children's own widths from then on.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp {
	public class GUIVerticalSplitPanel : GUISplitPanel {
		
		public bool Locked {get; set;}
		
		float mOriginalAmount;
		
		/// <summary>
		/// This stays null until a handle release while unlocked, so the original layout is used
		/// until then.
		/// </summary>
		float? mAmount;
		
		float mTotalWidth = 1;
		
		public GUIVerticalSplitPanel(PrivotiaApplicationBase app , string name, string layout) : base(app, name, layout){
		}

		protected override int Capacity {
			get {
				return 2;
			}
		}

		protected override void CalculateRects (Rect?[] originals)
		{
			Rect? first = originals[0];
			Rect? second = originals[1];
			if (!first.HasValue && !second.HasValue) {
				return;
			}
			if (!first.HasValue) {
				DoOneRect(originals,1);
			} else if (!second.HasValue) {
				DoOneRect(originals, 0);
			}
			else {
				DoTwoRects(originals);				
			}
			
		}

		protected override void OnGrabHandle (Vector2 position)
		{

		}
		
		protected override void OnMoveHandle (Vector2 start, Vector2 current)
		{
			
			
		}
		
		protected override void OnReleaseHandle (Vector2 start, Vector2 current)
		{
			
			
			if (!Locked) {
				float original = mOriginalAmount;
				if (mAmount.HasValue) {
					original = mAmount.Value;
				}
				// The drag distance is turned into a fraction of the total width. The Max keeps it
				// from dividing by zero.
				float offsetFactor = (current.x - start.x) / Math.Max(1, mTotalWidth);
				
				mAmount = Mathf.Clamp(original + offsetFactor, 0.1f, 0.9f);
			}
			
		}
		
		private void DoTwoRects(Rect?[] originals) {
			Rect firstRect = originals[0].Value;
			int firstRectIndex = 0;
			Rect secondRect = originals[1].Value;
			
			int secondRectIndex = 1;
			
			
			// Without a stored ratio, both rects are passed through unchanged.
			if (!mAmount.HasValue ) {
				// only send messages if humans are messing with it
				SetModifiedRect(0, firstRect);
				SetModifiedRect(1, secondRect);
			}
			
			// The rects are swapped so that firstRect is always the left one, and the indexes
			// still point to the right slots.
			if ( firstRect.x > secondRect.x ) {
				firstRectIndex = 1;
				secondRectIndex = 0;
				Rect oRect = firstRect;
				firstRect = secondRect;
				secondRect = oRect;
			}
			
			
			// The handle fills the gap between the two rects and is at least 5 wide.
			float handleWidth = Math.Max(5, secondRect.xMin - firstRect.xMax);
			Rect handleRect = new Rect(firstRect.xMax, firstRect.y, handleWidth, Position.height);
			SetHandleRect(handleRect);
			float totalWidth = secondRect.xMax - firstRect.xMin;
			this.mTotalWidth = totalWidth;
			if (totalWidth <= 1f) {
				this.mOriginalAmount = 0f;
			} else {
				this.mOriginalAmount = firstRect.width / totalWidth;
			}
			if (!mAmount.HasValue) {
				return;
			}
			// With a left rect 100 wide and a total of 400, the ratio starts at 0.25. A 100-pixel
			// drag to the right makes it 0.5, which puts the split 200 from the left edge. The
			// right rect then starts after the handle and keeps its right edge.
			float xOffset = firstRect.xMin + totalWidth * mAmount.Value;
			firstRect.xMax = xOffset;
			secondRect.xMin = xOffset + handleWidth;
			SetModifiedRect(firstRectIndex, firstRect);
			SetModifiedRect(secondRectIndex, secondRect);
		}
		
		/// <summary>
		/// A single child fills the whole panel, and the handle gets an empty rect.
		/// </summary>
		private void DoOneRect(Rect?[] originals, int index) {
			SetHandleRect(new Rect());
			SetModifiedRect(index, this.Position);
		}

		public override string GUIType {
			get {
				return "VSplitPanel";
			}
		}
	}
}
