/*
 * Places an element against the target's right edge at full height, with a width from
 * GameCommon.GetWidthProportionalStrech on the original PixelsY and position.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class FillSideLayoutMatcher : IGameLayoutScreenMatcher
	{
		public FillSideLayoutMatcher ()
		{
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			float size = GameCommon.GetWidthProportionalStrech (originalScreen.PixelsY, originalPosition);
			Rect r = within;
			r.xMin = r.xMax - size;
			return r;
		}
	}
}
