using System;

namespace AssemblyCSharp
{
	// Which interpolator an animation runs on (GUIInterpolator names the kinds) and how many seconds it lasts.
	[Serializable]
	public class GUIInterpolatorInfo
	{
		public GUIInterpolator Type = GUIInterpolator.Linear;
		public float Time = 0.3f;
	}
}
