/*
 * Rescales an element uniformly and anchors it to whichever horizontal and vertical edge of the
 * original screen it was nearer. The smaller of the two scale factors keeps the aspect ratio. The
 * anchor point is converted into the target area, and GameCommon.CenterRectOnVector places the
 * resized rect on it.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameAnchorMatcher : IGameLayoutScreenMatcher
	{
		public GameAnchorMatcher ()
		{
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect result = new Rect();
			Rect originalRect = originalScreen.GetConfigurationRect();
			Rect targetArea = within;
			Vector2 adjustment = GetAdjustmentVector(originalRect, originalPosition);
			Vector2 adjustmentOriginal = GameCommon.InterpolateInRect(originalPosition, adjustment);
			adjustmentOriginal = GameCommon.ConvertVector(originalRect, targetArea, adjustmentOriginal);
			// Going from 1000×1000 to 2000×1000 gives factors 2 and 1, so the size is scaled by 1.
			float fX = targetArea.width / originalRect.width;
			float fY = targetArea.height / originalRect.height;
			float minF = Mathf.Min(fX, fY);
			result.width = minF * originalPosition.width;
			result.height = minF * originalPosition.height;
			result = GameCommon.CenterRectOnVector(result, adjustment, adjustmentOriginal);
			originalPosition = result;
			return result;
		}

		private Vector2 GetAdjustmentVector(Rect originalScreen, Rect position)
		{
			Vector2 ajustment = new Vector2(0f, 0f);
			// x becomes 1 (right) when the gap to the right edge is smaller, as for 800..900 in
			// 0..1000. Equal gaps leave 0, meaning left or top.
			if (originalScreen.xMax - position.xMax < position.xMin - originalScreen.xMin)
			{
				ajustment.x = 1f;
			}
			if (originalScreen.yMax - position.yMax < position.yMin - originalScreen.yMin)
			{
				ajustment.y = 1f;
			}
			return ajustment;
		}
	}
}
