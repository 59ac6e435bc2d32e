using UnityEngine;

namespace AssemblyCSharp
{
	// Pops a component up from below the screen (or down from above it), or back out the same way.
	public class GUIVerticalPopAnimation : GUISlideAnimation
	{
		/// <summary>
		/// Negative y starts one screen height above the screen, positive y below it.
		/// </summary>
		public GUIVerticalPopAnimation(IGameInterpolator interpolator, bool fromTop, bool back)
			: base(interpolator, new Vector2(0f, fromTop ? -Screen.height : Screen.height), back)
		{
		}
	}
}
