/*
 * Draws whatever texture a download entry holds at the moment, through GLRenderer. Current is read
 * on every call, so a texture that shows up later is used without rebuilding this drawable.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GameDownloadDrawable : IGameDrawable
	{
		GamePersistantData.TextureDownloadEntry mEntry;
		public GameDownloadDrawable(GamePersistantData.TextureDownloadEntry entry)
		{
			mEntry = entry;
		}
		#region IGameDrawable implementation
		public void Draw (Rect position)
		{
			// While Current is null, nothing is drawn.
			var uiTexture = mEntry.Current;
			if (uiTexture == null) {
				return;
			}
			GLRenderer.Render(position, uiTexture, new Rect(0,0,1,1));
		}

		public void DrawSubset (Rect position, Rect subset)
		{
			var uiTexture = mEntry.Current;
			if (uiTexture == null) {
				return;
			}
			GLRenderer.Render(position, uiTexture, subset);
		}

		public int Width {
			get {
				var uiTexture = mEntry.Current;
				if (uiTexture == null) {
					// Reports 1 rather than 0 while no texture is present.
					return 1;
				}
				return uiTexture.width;
			}
		}

		public int Height {
			get {
				var uiTexture = mEntry.Current;
				if (uiTexture == null) {
					return 1;
				}
				return uiTexture.height;
			}
		}
		#endregion
	}
}
