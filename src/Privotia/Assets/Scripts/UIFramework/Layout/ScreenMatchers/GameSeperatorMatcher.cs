/*
 * Adjusts another matcher's rect: the position is floored, and each size is rounded up to at least
 * 2 pixels. The parameterless constructor uses GameProportionalStrechLayoutMatcher as the base.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameSeperatorMatcher : IGameLayoutScreenMatcher
	{
		private IGameLayoutScreenMatcher mBaseMatcher;

		public GameSeperatorMatcher ()
		{
			this.mBaseMatcher = new GameProportionalStrechLayoutMatcher ();
		}

		public GameSeperatorMatcher (IGameLayoutScreenMatcher baseMatcher)
		{
			this.mBaseMatcher = baseMatcher;
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect baseRes = this.mBaseMatcher.Match (originalScreen, originalPosition, within);
			float destX = Mathf.Ceil (baseRes.width);
			float destY = Mathf.Ceil (baseRes.height);
			// A scaled width of 0.4 becomes 1 and then 2, so the rect keeps at least 2 pixels.
			if (destX < 2) {
				destX = 2f;
			}
			if (destY < 2) {
				destY = 2f;
			}
			return new Rect (Mathf.Floor (baseRes.x), Mathf.Floor (baseRes.y), destX, destY);
		}
	}
}
