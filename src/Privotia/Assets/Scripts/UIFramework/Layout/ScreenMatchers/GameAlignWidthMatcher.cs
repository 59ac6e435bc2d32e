/*
 * Keeps the wrapped matcher's placement but sets the width to a factor of another component's
 * current ModifiedPosition width; a factor of 0.5 on 300 gives 150.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GameAlignWidthMatcher : IGameLayoutScreenMatcher
	{
		private GUIComponent mBaseComponent;

		private IGameLayoutScreenMatcher mBaseMatcher;

		private float mFactor;

		public GameAlignWidthMatcher (IGameLayoutScreenMatcher baseMatcher, GUIComponent baseComp, float factor)
		{
			mBaseMatcher = baseMatcher;
			mBaseComponent = baseComp;
			mFactor = factor;
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			Rect r = mBaseMatcher.Match (originalScreen, originalPosition, within);
			r.width = mBaseComponent.ModifiedPosition.width * mFactor;
			return r;
		}
	}
}
