/*
 * Maps a rectangle laid out for an original screen into a target rectangle.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public interface IGameLayoutScreenMatcher
	{
		Rect Match ( ScreenConfiguration originalScreen, Rect originalPosition, Rect within );
	}
}
