using System;

namespace AssemblyCSharp
{
	// An animation as the resources describe it: its kind and the interpolator it runs on.
	[Serializable]
	public class GUIAnimationInfo
	{
		public GUIAnimationType Type;
		public GUIInterpolatorInfo Interpolator = new GUIInterpolatorInfo();

		public GUIAnimationInfo()
		{
		}

		public GUIAnimationInfo(GUIAnimationType type)
		{
			Type = type;
		}
	}
}
