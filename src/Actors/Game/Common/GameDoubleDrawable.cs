/*
 * Picks one of two drawables by the size it is drawn at: below a threshold it draws the small one,
 * otherwise the original. The reported size always comes from the original.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GameDoubleDrawable : IGameDrawable
	{
		
		IGameDrawable mOriginal;
		IGameDrawable mSmall;
		
		float mWidth;
		float mHeight;
		
		public GameDoubleDrawable(IGameDrawable original, IGameDrawable small)
		{
			mOriginal = original;
			mSmall = small;
			// The threshold is the mean of both sizes. For example, 100x40 and 50x20 give 75x30,
			// so a rect 70 wide draws the small drawable.
			mWidth = (mOriginal.Width + mSmall.Width) * .5f;
			mHeight = (mOriginal.Height + mSmall.Height) *.5f;
		}
		
		#region IGameDrawable implementation
		public void Draw (Rect position)
		{
			if (position.width < mWidth || position.height < mHeight) {
				mSmall.Draw (position);
				return;
			}
			
			mOriginal.Draw (position);
		}

		public void DrawSubset (Rect position, Rect subset)
		{
			// For a subset, the threshold is scaled by the subset's fraction of the image.
			if (position.width < mWidth * subset.width || position.height < mHeight * subset.height) {
				mSmall.DrawSubset (position, subset);
				return;
			}
			
			mOriginal.DrawSubset (position, subset);
		}
		
		public int Width {
			get {
				return mOriginal.Width;
			}
		}
		
		public int Height {
			get {
				return mOriginal.Height;
			}
		}

		#endregion
	}
}
