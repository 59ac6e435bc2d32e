/*
 * Places a main area between screen strips. Match cuts the screen configuration rect into a top
 * strip above, a left strip beside and a bottom strip below the original position. A separate
 * matcher places each strip and the position itself. The result is bounded by the matched left
 * strip's right edge, the top strip's bottom, the main result's right edge and the bottom strip's
 * top.
 */
namespace AssemblyCSharp
{
	using UnityEngine;

	public class AppDeskMatcher : IGameLayoutScreenMatcher
	{

		IGameLayoutScreenMatcher mTop;
		IGameLayoutScreenMatcher mLeft;
		IGameLayoutScreenMatcher mBottom;
		IGameLayoutScreenMatcher mMain;

		public AppDeskMatcher(
			IGameLayoutScreenMatcher top,
			IGameLayoutScreenMatcher left,
			IGameLayoutScreenMatcher bottom,
			IGameLayoutScreenMatcher main)
		{
			this.mTop = top;
			this.mLeft = left;
			this.mMain = main;
			this.mBottom = bottom;
		}

		void PrintRect(string name, Rect rect)
		{
			GameLogger.DebugLog(name, string.Format("x-{0} y-{1} width-{2} height-{3}", rect.x, rect.y, rect.width, rect.height));
		}

		public Rect Match(ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect configRect = originalScreen.GetConfigurationRect();

			Rect top = new Rect(
				configRect.x,
				configRect.y,
				configRect.width,
				originalPosition.y - configRect.y);

			Rect left = new Rect(
				configRect.x,
				configRect.y,
				originalPosition.x - configRect.x,
				configRect.height);

			Rect bottom = new Rect(
				configRect.x,
				originalPosition.yMax,
				configRect.width,
				configRect.yMax - originalPosition.yMax);

			Rect topPosition = mTop.Match(originalScreen, top, within);

			Rect leftPosition = mLeft.Match(originalScreen, left, within);

			Rect bottomRect = mBottom.Match(originalScreen, bottom, within);

			Rect mainRectPosition = mMain.Match(originalScreen, originalPosition, within);

			// Example: config (0,0,1000,800) and original (200,100,600,500) give a top strip of
			// (0,0,1000,100), a left strip of (0,0,200,800) and a bottom strip of
			// (0,600,1000,200). If every matcher returns its input, the result is
			// (200,100,600,500), the original. Only the main match's xMax is used.
			Rect finalRect = new Rect(
				leftPosition.xMax,
				topPosition.yMax,
				mainRectPosition.xMax - leftPosition.xMax,
				bottomRect.yMin - topPosition.yMax);

			return finalRect;
		}
	}
}
