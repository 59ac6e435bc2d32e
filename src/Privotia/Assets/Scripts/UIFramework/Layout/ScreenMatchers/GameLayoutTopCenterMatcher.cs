/*
 * Rescales an element uniformly, anchored at its top centre (fraction 0.5, 0), with that point
 * mapped into the target area. With horizontal stretch, the result then takes the target's x and
 * full width while keeping its scaled height and y. Each call logs the original position.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameLayoutTopCenterMatcher : IGameLayoutScreenMatcher
	{
		private Vector2 mAdjustment;

		private bool mHorizStretch;

		public GameLayoutTopCenterMatcher (bool horizStretch)
		{
			mHorizStretch = horizStretch;
			mAdjustment = new Vector2 (0.5f, 0f);
		}

		public GameLayoutTopCenterMatcher () : this(false)
		{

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
			// The smaller scale factor keeps the aspect ratio; going from 1000×1000 to 1000×500
			// halves both sides.
			float fX = targetArea.width / originalRect.width;
			float fY = targetArea.height / originalRect.height;
			float minF = Mathf.Min (fX, fY);
			result.width = minF * originalPosition.width;
			result.height = minF * originalPosition.height;
			result = GameCommon.CenterRectOnVector (result, adjustment, adjustmentOriginal);
			originalPosition = result;
			// Applied after scaling, so only x and width change.
			if (mHorizStretch) {
				result.x = within.x;
				result.width = within.width;
			}
			return result;
		}
	}
}
