/*
 * Keeps each edge at its original distance from the matching edge of the configuration rect,
 * scaled by the resource manager's width and height adjustments, so the element stretches with the
 * target area.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GUIRelativeDistanceMatcher : IGameLayoutScreenMatcher
	{
		private GameBase mApp;

		public GUIRelativeDistanceMatcher (GameBase app)
		{
			mApp = app;
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect config = originalScreen.GetConfigurationRect ();
			float distanceMinX = originalPosition.x - config.x;
			float distanceMinY = originalPosition.y - config.y;
			// The distances are cast to int before scaling, dropping fractions; 20.7 becomes 20.
			distanceMinX = mApp.ResourceManager.AdjustWidthDimention ((int)distanceMinX);
			distanceMinY = mApp.ResourceManager.AdjustHeightDimention ((int)distanceMinY);
			// A width and height of 1 are placeholders; setting xMax and yMax below keeps x and y
			// and sets the size.
			Rect result = new Rect (within.x + distanceMinX , within.y + distanceMinY, 1, 1);
			float distanceMaxX = config.xMax - originalPosition.xMax;
			float distanceMaxY = config.yMax - originalPosition.yMax;

			distanceMaxX = mApp.ResourceManager.AdjustWidthDimention ((int)distanceMaxX);
			distanceMaxY = mApp.ResourceManager.AdjustHeightDimention ((int)distanceMaxY);
			result.xMax = within.xMax - distanceMaxX;
			result.yMax = within.yMax - distanceMaxY;
			return result;
		}
	}
}
