/*
 * Layout matcher that rescales a rectangle designed for one screen configuration into a target
 * area. It keeps the rectangle's aspect ratio and takes its vertical position from the resource
 * manager's height adjustment.
 */
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
    public class HeightStretchMatcher : IGameLayoutScreenMatcher
    {
        private Vector2 mAdjustment;
        private GameBase mGame;

        public HeightStretchMatcher(Vector2 center , GameBase game)
        {
            mGame = game;
            mAdjustment = center;
        }

        public Rect Match(ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
        {
            Rect result = new Rect();
            Rect fromRect = originalScreen.GetConfigurationRect();
            Rect toRect = within;
            Vector2 newCenter = mAdjustment;
            Vector2 currentCenter = GameCommon.InterpolateInRect(originalPosition, newCenter);
            currentCenter = GameCommon.ConvertVector(fromRect, toRect, currentCenter);

            // Both sides are scaled by the smaller ratio. From 1024x768 into 2048x1024, the ratios
            // 2 and about 1.33 give 1.33, so a 300x150 rect becomes 400x200. A zero-sized
            // configuration gives an infinite or NaN ratio.
            float xRatio = toRect.width / fromRect.width;
            float yRatio = toRect.height / fromRect.height;
            float minRatio = Mathf.Min(xRatio , yRatio);
            result.width = minRatio * originalPosition.width;
            result.height = minRatio * originalPosition.height;
            result = GameCommon.CenterRectOnVector(result, newCenter, currentCenter);
            // Y is overwritten after centring, so only the horizontal placement comes from the
            // mapped anchor point.
            result.y = within.y + mGame.ResourceManager.AdjustHeightDimention((int)originalPosition.y);

            originalPosition = result;

            return result;
        }
    }
}
