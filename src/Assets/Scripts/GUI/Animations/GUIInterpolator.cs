/*
 * Enumerates named interpolation curves and is serializable so it can be stored in fields.
 */
using System;

namespace AssemblyCSharp
{
	[Serializable]
	public enum GUIInterpolator
	{
		BounceIn, BounceOut, Climax, Linear,
		ElasticInOut, ElasticOut
	}
}
