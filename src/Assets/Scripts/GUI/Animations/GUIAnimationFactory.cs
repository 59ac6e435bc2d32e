/*
 * Maps each GUIAnimationType to an animation object. The plain fade, appear and disappear types
 * become alpha animations, and every directional type becomes a slide built by Slide. Slide picks
 * a vertical pop when there is no horizontal offset, and otherwise a slide over whole screen
 * widths and heights. The back flag is passed through unchanged, and any type not listed throws
 * NotSupportedException.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// Makes the animation a GUIAnimationInfo names: fades, pops and slides from a side of the screen.
	public class GUIAnimationFactory
	{
		public GUIComponentAnimation Create(IGameInterpolator interpolator, GUIAnimationInfo info)
		{
			switch (info.Type)
			{
			case GUIAnimationType.FadeInAnimation:
			case GUIAnimationType.ApearAnimation:
				return new GUIAlphaAnimation(interpolator, true);
			case GUIAnimationType.FadeOutAnimation:
			case GUIAnimationType.DisapearAnimation:
				return new GUIAlphaAnimation(interpolator, false);

			// Pop types give the side the item starts from: PopUp starts one screen below (y 1)
			// and PopLeft one screen to the right (x 1). The Back variants pass back as true.
			case GUIAnimationType.PopUpAnimation: return Slide(interpolator, 0f, 1f, false);
			case GUIAnimationType.PopBackUpAnimation: return Slide(interpolator, 0f, 1f, true);
			case GUIAnimationType.PopDownAnimation: return Slide(interpolator, 0f, -1f, false);
			case GUIAnimationType.PopBackDownAnimation: return Slide(interpolator, 0f, -1f, true);
			case GUIAnimationType.PopLeftAnimation: return Slide(interpolator, 1f, 0f, false);
			case GUIAnimationType.PopBackLeftAnimation: return Slide(interpolator, 1f, 0f, true);
			case GUIAnimationType.PopRightAnimation: return Slide(interpolator, -1f, 0f, false);
			case GUIAnimationType.PopBackRightAnimation: return Slide(interpolator, -1f, 0f, true);

			// The Apear and Disapear types name the side itself: Top gives y -1 and LeftTop gives
			// (-1, -1). The Disapear types use the same offsets with back set to true.
			case GUIAnimationType.ApearTopAnimation: return Slide(interpolator, 0f, -1f, false);
			case GUIAnimationType.ApearLeftAnimation: return Slide(interpolator, -1f, 0f, false);
			case GUIAnimationType.ApearRightAnimation: return Slide(interpolator, 1f, 0f, false);
			case GUIAnimationType.ApearBottomAnimation: return Slide(interpolator, 0f, 1f, false);
			case GUIAnimationType.ApearRightTopAnimation: return Slide(interpolator, 1f, -1f, false);
			case GUIAnimationType.ApearLeftTopAnimation: return Slide(interpolator, -1f, -1f, false);
			case GUIAnimationType.ApearRightBottomAnimation: return Slide(interpolator, 1f, 1f, false);
			case GUIAnimationType.ApearLeftBottomAnimation: return Slide(interpolator, -1f, 1f, false);
			case GUIAnimationType.DisapearTopAnimation: return Slide(interpolator, 0f, -1f, true);
			case GUIAnimationType.DisapearLeftAnimation: return Slide(interpolator, -1f, 0f, true);
			case GUIAnimationType.DisapearRightAnimation: return Slide(interpolator, 1f, 0f, true);
			case GUIAnimationType.DisapearBottomAnimation: return Slide(interpolator, 0f, 1f, true);
			case GUIAnimationType.DisapearRightTopAnimation: return Slide(interpolator, 1f, -1f, true);
			case GUIAnimationType.DisapearLeftTopAnimation: return Slide(interpolator, -1f, -1f, true);
			case GUIAnimationType.DisapearRightBottomAnimation: return Slide(interpolator, 1f, 1f, true);
			case GUIAnimationType.DisapearLeftBottomAnimation: return Slide(interpolator, -1f, 1f, true);

			// The scroll types use the same top offset as ApearTopAnimation and
			// DisapearTopAnimation, so they build the same animations.
			case GUIAnimationType.ApearScrollTop: return Slide(interpolator, 0f, -1f, false);
			case GUIAnimationType.DisapearScrollTop: return Slide(interpolator, 0f, -1f, true);
			}
			throw new NotSupportedException(info.Type.ToString());
		}

		// From (x, y) screens away: -1 is left or above, 1 right or below.
		private static GUIComponentAnimation Slide(IGameInterpolator interpolator, float x, float y, bool back)
		{
			// With no horizontal part, only the sign of y is kept: y -1 passes true and y 1 passes
			// false, and the magnitude is dropped.
			if (x == 0f)
			{
				return new GUIVerticalPopAnimation(interpolator, y < 0f, back);
			}
			// The screen size is read when the animation is created; for example, (-1, 1) on an
			// 800x600 screen gives the offset (-800, 600).
			return new GUISlideAnimation(interpolator, new Vector2(x * Screen.width, y * Screen.height), back);
		}
	}
}
