/*
 * Draws a drawable scrolling horizontally and wrapping around, completing one cycle every four
 * seconds of real time. It splits the image at the current fraction and draws both halves side by
 * side, so the seam travels across the rectangle. The drawable is resolved on each layout and
 * nothing is drawn until it exists.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUISlideImage : GUIComponent
	{
		string mDrawableName;
		private IGameDrawable mDrawable;

		public GUISlideImage (PrivotiaApplicationBase app, string name, string drawableName)
			:base(name, app)
	    {
			mDrawableName = drawableName;
		}

		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			mDrawable = Game.ResourceManager.GetDrawable (mDrawableName, new Rect ());
		}

		protected override void OnGUI ()
		{
			if (mDrawable == null) {
				return;
			}

			// Example: at 1 s the fraction is 0.25, so for a width of 200 the UV range 0..0.25
			// fills the rightmost 50 px and 0.25..1 fills the left 150 px.
			float amount = Time.realtimeSinceStartup * .25f;

			float frac = amount - (float)Math.Floor (amount);
			float fracDif = 1f - frac;

			float left = frac * Position.width;
			float leftDif = fracDif * Position.width;

			// Pieces narrower than half a pixel are skipped.
			if (left > .5f) {
				Rect uv = new Rect (0, 0, frac, 1);
				Rect newPos = new Rect (Position.xMax - left, Position.y, left, Position.height);

				mDrawable.DrawSubset (newPos, uv);
			}

			if (leftDif > .5f) {
				Rect newPos = new Rect (Position.x, Position.y, leftDif, Position.height);
				Rect uv = new Rect (frac, 0, fracDif, 1);

				mDrawable.DrawSubset (newPos, uv);
			}
		}

		public override string GUIType {
			get {
				return string.Empty;
			}
		}


	}
}
