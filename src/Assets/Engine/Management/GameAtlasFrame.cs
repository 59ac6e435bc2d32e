using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// One named frame of an atlas: its part of the atlas texture, in texture coordinates (0..1, origin at the bottom left).
	[Serializable]
	public class GameAtlasFrame
	{
		public string Name;
		public Rect Subset;

		public GameAtlasFrame(string name, Rect subset)
		{
			Name = name;
			Subset = subset;
		}
	}
}
