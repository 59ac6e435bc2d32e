/*
 * Draws another drawable flipped left to right by passing it source rects with a negative width.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GameMirrorDrawable : IGameDrawable
	{
		IGameDrawable mBase;
		
		public GameMirrorDrawable (IGameDrawable drawable)
		{
			mBase = drawable;
		}
		#region IGameDrawable implementation
		public void Draw (Rect position)
		{
			mBase.DrawSubset (position, new Rect (1, 0, -1, 1));
		}

		public void DrawSubset (Rect position, Rect subset)
		{
			// Reflects the subset about the vertical centre line: x 0.2 with width 0.3 becomes x
			// 0.8 with width -0.3, which runs from 0.8 back to 0.5.
			subset = new Rect (1f - subset.xMin, subset.yMin, -subset.width, subset.height);
			mBase.DrawSubset (position, subset);
		}

		public int Width {
			get {
				return mBase.Width;
			}
		}

		public int Height {
			get {
				return mBase.Height;
			}
		}
		#endregion
	}
}
