/*
 * Draws itself, or a subset rectangle of itself, into a position and exposes integer width and
 * height.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public interface IGameDrawable {
		void Draw(Rect position);
		void DrawSubset(Rect position, Rect subset);
		int Width { get; }
		int Height { get; }
	}
}
