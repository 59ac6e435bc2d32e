/*
 * Expresses the position relative to the configuration rect with GameCommon.GetInRectSpace and
 * maps it into the target area with GameCommon.SubRect.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GameStretchMatcher : IGameLayoutScreenMatcher
	{
		public GameStretchMatcher ()
		{
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect result = new Rect();
			Rect originalRect = originalScreen.GetConfigurationRect();
			Rect targetArea = within;
			result = GameCommon.GetInRectSpace(originalRect, originalPosition);
			result = GameCommon.SubRect(targetArea, result);
			return result;
		}
	}
}
