/*
 * Rescales an element uniformly and anchors it to a corner chosen in the constructor: left or top
 * when the flags are true, right or bottom otherwise. Each call logs the original position.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameLayoutAlignMatcher : IGameLayoutScreenMatcher
	{
		private Vector2 mAdjustment;

		public GameLayoutAlignMatcher (bool left, bool top)
		{
			mAdjustment = new Vector2 (0, 0);
			// A fraction of 1 selects the right or bottom edge of the position.
			if (!left) {
				mAdjustment.x = 1f;
			}
			if (!top) {
				mAdjustment.y = 1f;
			}
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			GameLogger.DebugLog (originalPosition.x +  ":" + originalPosition.y + ":" + originalPosition.width + ":" + originalPosition.height);
			Rect result = new Rect ();
			Rect originalRect = originalScreen.GetConfigurationRect (); 
			Rect targetArea = within;
			Vector2 adjustment = mAdjustment;
			Vector2 adjustmentOriginal = GameCommon.InterpolateInRect (originalPosition, adjustment);
			adjustmentOriginal = GameCommon.ConvertVector (originalRect, targetArea, adjustmentOriginal);
			// The smaller scale factor keeps the aspect ratio; 800×600 into 1600×900 gives factors
			// 2 and 1.5, so the size is scaled by 1.5.
			float fX = targetArea.width / originalRect.width;
			float fY = targetArea.height / originalRect.height;
			float minF = Mathf.Min (fX, fY);
			result.width = minF * originalPosition.width;
			result.height = minF * originalPosition.height;
			result = GameCommon.CenterRectOnVector (result, adjustment, adjustmentOriginal);
			originalPosition = result;
			return result;
		}
	}
}
