/*
 * Matches the all-anchor layout horizontally, but the bottom edge keeps its scaled distance from
 * the target's bottom, so the height stretches with the target.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameLayoutSideAnchorMatcher : IGameLayoutScreenMatcher
	{
		public GameLayoutSideAnchorMatcher ()
		{
		}
		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect orig = originalScreen.GetConfigurationRect ();
			Rect after = within;
			float thingWidth = originalPosition.xMin - orig.xMin;
			float extraWidth = orig.xMax - originalPosition.xMax;			
			float factorHeigth = after.height / orig.height;
			float finalWidth = after.xMax - factorHeigth * extraWidth;
			float finalX = after.xMin + factorHeigth * thingWidth;
			float finalMax = after.yMin + (originalPosition.yMin - orig.yMin) * factorHeigth;
			// With a factor of 0.5, a gap of 200 px from the original bottom becomes 100 px above
			// the target bottom.
			float finalMin = after.yMax - (orig.yMax - originalPosition.yMax) * factorHeigth;
			return new Rect (finalX, finalMax, finalWidth - finalX, finalMin - finalMax); 
		}
	}
}
