/*
 * Draws a region of another drawable as a nine-patch. The four corners keep their pixel size, the
 * four edges stretch along one axis, and the centre stretches both ways. Edge sizes are fractions
 * of the region, while padding is a fraction of the whole drawable. Both pass through the resource
 * manager's AdjustDimention to become target sizes. The nine source and target rects are rebuilt
 * only when the target rect changes and are reused on later repaints. GetPaddedRect returns the
 * content area inside the padding.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
	//http://developer.android.com/guide/topics/graphics/2d-graphics.html#nine-patch
	public class GameNinePatchDrawable : IGameDrawable
	{
		float mHorizEdgeSize;
		float mVertEdgeSize;
		
		Rect mSubset;
		Texture mTexture;
		IGameDrawable mDrawable;
		
		float mPadLeft;
		float mPadTop;
		float mPadRight;
		float mPadBottom;
		
		GameResourceManager mConverter;
		
		/// <summary>
		/// Parallel arrays: source[i] is drawn into dest[i]. The order is the four corners, then
		/// the left and right edges, then the top and bottom edges, then the centre.
		/// </summary>
		Rect[] source;
		Rect[] dest;
		Rect? mPosition;
		int mHorizPixel;
		int mVertPixel;
		
		
		public GameNinePatchDrawable (GameResourceManager converter, IGameDrawable drawable, float horizEdge, float vertEdge, float padLeft, float padTop, float padRight, float padBottom, Rect subset)
		{
			mSubset = subset;
			mHorizEdgeSize = horizEdge;
			mVertEdgeSize = vertEdge;
			mDrawable = drawable;
			mPadLeft = padLeft;
			mPadRight = padRight;
			mPadBottom = padBottom;
			mPadTop = padTop;
			mConverter = converter;
			
			mHorizPixel = (int)(drawable.Width * subset.width * horizEdge);
			mVertPixel = (int)(drawable.Height * subset.height * vertEdge);
			
			if (drawable is GameTextureDrawable) {
				mTexture = ((GameTextureDrawable)drawable).Texture;
			}
		}
		
		/// <summary>
		/// Padding fractions are scaled by the full drawable size, not the region. For example,
		/// with width 200 and mPadLeft 0.1, the left inset is AdjustDimention(20).
		/// </summary>
		public Rect GetPaddedRect (Rect position)
		{
			float padLeft = mConverter.AdjustDimention ((int)(mPadLeft * mDrawable.Width));
			float padRight = mConverter.AdjustDimention ((int)(mPadRight * mDrawable.Width));
			float padTop = mConverter.AdjustDimention ((int)(mPadTop * mDrawable.Height));
			float padBottom = mConverter.AdjustDimention ((int)(mPadBottom * mDrawable.Height));
			
			return new Rect (position.x + padLeft, position.y + padTop, position.width - padLeft - padRight, position.height - padTop - padBottom);
		}

		#region IGameDrawable implementation
		public void Draw (Rect position)
		{
			// Only Repaint events draw; other event types leave the cache and the screen
			// untouched.
			if (Event.current.type != EventType.Repaint) {
				return;
			}
			
			if (!mPosition.HasValue || !GameCommon.CompareRect(mPosition.Value, position)) {
				mPosition = position;
				
				// Corner size in target units comes from the region's pixel size: height 128,
				// region height 0.5 and edge 0.25 give AdjustDimention(16).
				float destEdgeTop = mVertEdgeSize * mDrawable.Height * mSubset.height;
				destEdgeTop = mConverter.AdjustDimention ((int)destEdgeTop);
				
				float destEdgeLeft = mHorizEdgeSize * mDrawable.Width * mSubset.width;
				destEdgeLeft = mConverter.AdjustDimention ((int)destEdgeLeft);
				
				
				// Source rects are in region space, with y measured from the top.
				source = new Rect[] {
					new Rect (0, 0, mHorizEdgeSize, mVertEdgeSize),
					new Rect (0, 1f - mVertEdgeSize, mHorizEdgeSize, mVertEdgeSize),
					new Rect (1f - mHorizEdgeSize, 0, mHorizEdgeSize, mVertEdgeSize),
					new Rect (1f - mHorizEdgeSize, 1 - mVertEdgeSize, mHorizEdgeSize, mVertEdgeSize),
					new Rect (0, mVertEdgeSize, mHorizEdgeSize, 1 - 2 * mVertEdgeSize),
					new Rect (1f - mHorizEdgeSize, mVertEdgeSize, mHorizEdgeSize, 1 - 2 * mVertEdgeSize),
					new Rect (mHorizEdgeSize, 0, 1 - 2 * mHorizEdgeSize, mVertEdgeSize),
					new Rect (mHorizEdgeSize, 1 - mVertEdgeSize, 1 - 2 * mHorizEdgeSize, mVertEdgeSize), 
					new Rect (mHorizEdgeSize, mVertEdgeSize, 1 - 2 * mHorizEdgeSize, 1 - 2 * mVertEdgeSize) 
				};
				
				// Target rects are built relative to the position's top-left corner and shifted
				// into place in the loop below.
				dest = new Rect[] {
					new Rect (0, 0, destEdgeLeft, destEdgeTop),
					new Rect (0, position.height - destEdgeTop, destEdgeLeft, destEdgeTop),
					
					new Rect (position.width - destEdgeLeft, 0, destEdgeLeft, destEdgeTop),
					new Rect (position.width - destEdgeLeft, position.height - destEdgeTop, destEdgeLeft, destEdgeTop),
					
					new Rect (0, destEdgeTop, destEdgeLeft, position.height - 2 * destEdgeTop),
					new Rect (position.width - destEdgeLeft, destEdgeTop, destEdgeLeft, position.height - 2 * destEdgeTop),
					
					new Rect (destEdgeLeft, 0, position.width - 2 * destEdgeLeft, destEdgeTop),
					new Rect (destEdgeLeft, position.height - destEdgeTop, position.width - 2 * destEdgeLeft, destEdgeTop),
					
					new Rect (destEdgeLeft, destEdgeTop, position.width - 2 * destEdgeLeft, position.height - 2 * destEdgeTop)
				};
				
				for (int i = 0; i < dest.Length; i ++) {
					dest[i].x += position.x;
					dest[i].y += position.y;
					
					var value = source[i];
					// Flips y so it counts from the bottom. For example, the top-left corner at y
					// 0 with height 0.25 moves to y 0.75.
					value.y = 1f - value.yMax;
					
					// Then maps the flipped rect into the region inside the drawable, in the same
					// way as in the horizontal stretch drawable.
					value.x = mSubset.x + value.x * mSubset.width;
					value.y = mSubset.y + value.y * mSubset.height;
					value.width = value.width * mSubset.width;
					value.height = value.height * mSubset.height;
					
					source[i] = value;
				}
			}
			
			for (int i = 0; i < dest.Length; i ++) {
				mDrawable.DrawSubset (dest[i], source[i]);
			}
		}

		public void DrawSubset (Rect position, Rect subset)
		{
			throw new NotSupportedException ();
		}

		/// <summary>
		/// The minimum size is both edges of the whole drawable in pixels; for example, edge 0.25
		/// on a width of 200 gives 100.
		/// </summary>
		public int Width {
			get {
				return (int)(mHorizEdgeSize * 2 * mDrawable.Width);
			}
		}

		public int Height {
			get {
				return (int)(mVertEdgeSize * 2 * mDrawable.Height);
			}
		}
		#endregion
		
		
	}
}
