/*
 * Keeps every edge at the same unscaled pixel distance from the target's matching edge as it had
 * from the configuration rect, so the size changes with the area.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameFixedDistanceMatcher : IGameLayoutScreenMatcher
	{
		public GameFixedDistanceMatcher ()
		{
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect originalConfig = originalScreen.GetConfigurationRect ();
			float distanceMinX = originalPosition.x - originalConfig.x;
			float distanceMinY = originalPosition.y - originalConfig.y;
			// An element at 100..900 in a 0..1000 config, placed into 0..1200, ends up at
			// 100..1100, 1000 wide.
			Rect result = new Rect (within.x + distanceMinX, within.y + distanceMinY, 1, 1);
			float distanceMaxX = originalConfig.xMax - originalPosition.xMax;
			float distanceMaxY = originalConfig.yMax - originalPosition.yMax;
			result.xMax = within.xMax - distanceMaxX;
			result.yMax = within.yMax - distanceMaxY;
			return result;
		}
	}
}
