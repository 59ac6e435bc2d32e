/*
 * Scales the left and right margins and both vertical edges by the height ratio alone. The width
 * follows the target width, and the vertical position is measured down from the target's top.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameLayoutAllAnchorMatcher : IGameLayoutScreenMatcher
	{
		public GameLayoutAllAnchorMatcher ()
		{
		}
		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect orig = originalScreen.GetConfigurationRect ();
			Rect after = within;
			float thingWidth = originalPosition.xMin - orig.xMin;
			float extraWidth = orig.xMax - originalPosition.xMax;
			// Going from height 1000 to 500 gives a factor of 0.5: a 100 px left margin becomes
			// 50, and a vertical span of 100..300 becomes 50..150 below the target top.
			float factorHeigth = after.height / orig.height;
			float finalWidth = after.xMax - factorHeigth * extraWidth;
			float finalX = after.xMin + factorHeigth * thingWidth;
			float finalMax = (originalPosition.yMin - orig.yMin) * factorHeigth + after.yMin;
			float finalMin = (originalPosition.yMax - orig.yMin) * factorHeigth + after.yMin;
			return new Rect(finalX, finalMax, finalWidth - finalX, finalMin - finalMax); 
		}
	}
}
