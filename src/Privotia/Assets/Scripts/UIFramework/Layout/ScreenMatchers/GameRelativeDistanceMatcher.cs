/*
 * Places an element at its original offset from the configuration rect's top-left. Both the offset
 * and the size pass through the converter's AdjustDimention, and the edges are then snapped to
 * whole pixels.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameRelativeDistanceMatcher : IGameLayoutScreenMatcher
	{
		private GameResourceManager mConvert;
		public GameRelativeDistanceMatcher (GameResourceManager converter)
		{
			mConvert = converter;
		}

		public bool FillSide
		{
			get;
			set;
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect config = originalScreen.GetConfigurationRect ();
			float distanceMinX = originalPosition.x - config.x;
			float distanceMinY = originalPosition.y - config.y;
			distanceMinX = mConvert.AdjustDimention(distanceMinX);
			distanceMinY = mConvert.AdjustDimention(distanceMinY);
			Rect result = new Rect (within.x + distanceMinX , within.y + distanceMinY, 1, 1);
			float width = mConvert.AdjustDimention(originalPosition.width);
			float height = mConvert.AdjustDimention(originalPosition.height);
			result.width = width;
			result.height = height;
			// Rounding xMax after x keeps the rounded left edge and rounds the right edge; x 10.4
			// and xMax 110.6 become 10 and 111, a width of 101.
			result.x = Mathf.Round (result.x);
			result.y = Mathf.Round (result.y);
			result.xMax = Mathf.Round (result.xMax);
			result.yMax = Mathf.Round (result.yMax);

			// FillSide overrides only the horizontal result, spanning the whole target width.
			if (FillSide) {
				result.x = within.x;
				result.width = within.width;
			}
			return result;
		}
	}
}
