/*
 * Returns the original position unchanged, ignoring the screen configuration and the target area.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class GameEmptyMatcher : IGameLayoutScreenMatcher
	{
		public GameEmptyMatcher ()
		{
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			return originalPosition;
		}
	}
}
