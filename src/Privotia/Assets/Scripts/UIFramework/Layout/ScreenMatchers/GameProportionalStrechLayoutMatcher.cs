/*
 * Maps the element's centre into the target area and rebuilds the rect around that point, scaled
 * by the smaller of the two axis ratios so the aspect ratio holds.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameProportionalStrechLayoutMatcher : IGameLayoutScreenMatcher
	{
		public GameProportionalStrechLayoutMatcher ()
		{
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect result = new Rect();
			Rect originalRect = originalScreen.GetConfigurationRect();
			Rect targetArea = within;
			Vector2 adjustmentOriginal = GameCommon.ConvertVector(originalRect, targetArea, originalPosition.center);
			float fX = targetArea.width / originalRect.width;
			float fY = targetArea.height / originalRect.height;
			// Going from 1000×800 to 500×800 gives ratios 0.5 and 1, so a 200×100 element becomes
			// 100×50.
			float minF = Mathf.Min(fX, fY);
			result.width = minF * originalPosition.width;
			result.height = minF * originalPosition.height;
			result.center = adjustmentOriginal;
			return result;
		}
	}
}
