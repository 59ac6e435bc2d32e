/*
 * Draws a region of another drawable so that its left and right edge strips keep a fixed size
 * while the middle strip stretches to fill the width. Piece rects are built in the region's own
 * 0–1 space and mapped into the drawable by TransformRect. They are cached until the target rect
 * changes. DrawSubset is not supported.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
	public class GameHorizontalStretchDrawable : IGameDrawable
	{
		IGameDrawable mDrawable;
		float mEdgeSize;
		Rect? mCurrentPosition;
		
		Rect leftEdge;
		Rect rightEdge;
		Rect strechDest;
		Rect strech;
		Rect rightDest;
		Rect leftDest;
		
		Rect mSubset;
		int mWidth;
		/// <summary>
		/// Pixel width of the region in the drawable; for example, a drawable 200 wide with subset
		/// width 0.5 gives 100.
		/// </summary>
		float mCheckWidth;
		float mHeight;
		
		GameResourceManager mConverter;
		
		public GameHorizontalStretchDrawable (IGameDrawable drawable, Rect subset, float edgeSize, GameResourceManager converter)
		{
			mConverter = converter;
			mDrawable = drawable;
			mSubset = subset;
			mEdgeSize = edgeSize;
			mCheckWidth = mDrawable.Width * mSubset.width;
			mHeight = mDrawable.Height * mSubset.height;
			
			// The reported width is both edges in pixels: an edge fraction of 0.2 on 100 pixels
			// gives 40.
			mWidth = (int)(mEdgeSize * 2f * mCheckWidth);
		}
		
		/// <summary>
		/// Maps a rect from region space into the drawable's space. With subset x 0.5 and width
		/// 0.5, x 0.2 becomes 0.6 and width 0.2 becomes 0.1.
		/// </summary>
		Rect TransformRect (Rect src)
		{
			src.x = mSubset.x + src.x * mSubset.width;
			src.y = mSubset.y + src.y * mSubset.height;
			src.width = src.width * mSubset.width;
			src.height = src.height * mSubset.height;
			
			return src;
		}

		#region IGameDrawable implementation

		public void Draw(Rect position)
		{
			// Only Repaint events draw, so layout and input passes do no work here.
			if (Event.current.type != EventType.Repaint) {
				return;
			}
			
			// A target narrower than the region's own pixel width gets the whole region stretched
			// into it instead of three pieces.
			if (position.width < mCheckWidth) {
				mDrawable.DrawSubset(position, mSubset);
				return;
			}
			
			if (!mCurrentPosition.HasValue || !GameCommon.CompareRect(mCurrentPosition.Value, position)) {
				mCurrentPosition = position;
				
				// The edge target width is the edge's source pixel size passed through the
				// resource manager's AdjustDimention.
				float sizeToUse = mEdgeSize * mCheckWidth;
				sizeToUse = mConverter.AdjustDimention((int)sizeToUse);
			
				
				leftEdge = new Rect(0, 0, mEdgeSize, 1);
				rightEdge = new Rect(1f-mEdgeSize, 0, mEdgeSize, 1);
				strech = new Rect(mEdgeSize, 0, 1f - 2 * mEdgeSize, 1);
				
				
				leftDest = position;
				leftDest.width = sizeToUse;
				
				rightDest = position;
				rightDest.x = position.x + position.width - sizeToUse;
				rightDest.width = sizeToUse;
				
				strechDest = new UnityEngine.Rect(position.xMin + sizeToUse, position.yMin, position.width - 2f * sizeToUse, position.height);
				
				leftEdge = TransformRect (leftEdge);
				rightEdge = TransformRect (rightEdge);
				strech = TransformRect (strech);
			}
			
			// The middle strip is drawn first, then both edges on top of its borders.
			mDrawable.DrawSubset (strechDest, strech);
			mDrawable.DrawSubset (leftDest, leftEdge);
			mDrawable.DrawSubset (rightDest, rightEdge);
		}

		public void DrawSubset (Rect position, Rect subset)
		{
			throw new NotSupportedException ();
		}
		
		#endregion

		#region IGameDrawable implementation

		public int Width {
			get {
				return mWidth;
			}
		}

		public int Height {
			get {
				return mDrawable.Height;
			}
		}

		#endregion
		
	}
}
