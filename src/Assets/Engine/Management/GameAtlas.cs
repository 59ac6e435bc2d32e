using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	// A texture holding many images; each subclass reads the frames (name and subset) from its own kind of data.
	public abstract class GameAtlas : MonoBehaviour
	{
		public Texture Texture;

		private Dictionary<string, GameAtlasFrame> mFrames;

		protected abstract Dictionary<string, GameAtlasFrame> LoadDictionary();

		private Dictionary<string, GameAtlasFrame> FrameTable
		{
			get
			{
				if (mFrames == null)
				{
					mFrames = LoadDictionary();
				}
				return mFrames;
			}
		}

		public bool ContainsFrame(string name)
		{
			return name != null && FrameTable.ContainsKey(name);
		}

		public Rect GetFrameRect(string name)
		{
			return FrameTable[name].Subset;
		}

		public Vector2 GetCenter(string name)
		{
			return GetFrameRect(name).center;
		}

		public IGameDrawable CreateDrawable(string name)
		{
			return new GameSubsetDrawable(Texture, GetFrameRect(name));
		}
	}
}
