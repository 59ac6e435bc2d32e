/*
 * Label whose text scrolls sideways and wraps around. Update advances a phase by SlideSpeed each
 * second, and OnGUI draws the label twice in two clipped groups that meet at the phase point.
 * Position is overwritten temporarily for each draw and restored at the end.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUISlideLabel : GUILabel
	{
		private float mAmount;
		private float mSlideSpeed = .25f;

		public GUISlideLabel (PrivotiaApplicationBase game, string name, string text, GameFontInfo font)
			:base(game, name, text, font){

		}

		public float SlideSpeed {
			get {
				return mSlideSpeed;
			}
		}

		protected override void Update ()
		{
			base.Update ();

			mAmount += mSlideSpeed * Time.deltaTime;
		}

		protected override void OnGUI ()
		{
			Rect pos = Position;

			// For example, with phase 0.25 and width 200, the left 50 px group shows the last 50
			// px of the text, and the right 150 px group shows the text's start.
			float frac = mAmount - Mathf.Floor (mAmount);
			Rect lefRect = new Rect (pos.x, pos.y, frac * pos.width, pos.height);

			GLRenderer.BeginGroup (lefRect);
			Position = new Rect ((frac - 1f) * pos.width, 0, pos.width, pos.height);
			base.OnGUI ();
			GLRenderer.EndGroup ();

			lefRect = new Rect (pos.x + frac * pos.width, pos.y, (-frac + 1) * pos.width, pos.height);
			GLRenderer.BeginGroup (lefRect);
			Position = new Rect (0, 0, pos.width, pos.height);
			base.OnGUI ();
			GLRenderer.EndGroup ();
			

			// Restored because base.OnGUI and layout read Position; leaving it set would misplace
			// the label on the next frame.
			Position = pos;
		}


	}
}
