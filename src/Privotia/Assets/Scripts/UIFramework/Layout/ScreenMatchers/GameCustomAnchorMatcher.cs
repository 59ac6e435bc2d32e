/*
 * Uses the same uniform scale-and-anchor placement, with the anchor fraction supplied by the
 * caller; (0.5, 0) anchors on the top centre.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameCustomAnchorMatcher : IGameLayoutScreenMatcher
	{
		private Vector2 mAdjustment;

		private bool mFixed;

		public GameCustomAnchorMatcher (Vector2 center): this(center, false)
		{
		}

		public GameCustomAnchorMatcher (Vector2 center, bool isFixed)
		{
			mAdjustment = center;
			mFixed = isFixed;
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect result = new Rect();
			Rect originalRect = originalScreen.GetConfigurationRect();
			Rect targetArea = within;
			Vector2 adjustment = mAdjustment;
			Vector2 adjustmentOriginal = GameCommon.InterpolateInRect(originalPosition, adjustment);
			adjustmentOriginal = GameCommon.ConvertVector(originalRect, targetArea, adjustmentOriginal);
			float fX = targetArea.width / originalRect.width;
			float fY = targetArea.height / originalRect.height;
			float minF = Mathf.Min(fX, fY);
			result.width = minF * originalPosition.width;
			result.height = minF * originalPosition.height;
			result = GameCommon.CenterRectOnVector(result, adjustment, adjustmentOriginal);
			// When fixed, the scaled vertical position is replaced by the original y offset added
			// to the target top, without scaling.
			if (mFixed) {
				result.y = within.y + originalPosition.y;
			}
			originalPosition = result;
			return result;
		}
	}
}
