/*
 * Resource entry that pairs an atlas name with three Rect values; it only carries data and has no
 * logic.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GameFrameSet : GameResourceBase
	{
		public string AtlasName;
		public Rect X1;
		public Rect X2;
		public Rect X4;
	}
}
