/*
 * Serializable font settings. The defaults are white colours and the font name FontMain, and the
 * second constructor copies every field from another instance.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	[Serializable]
	public class GameFontInfo
	{
		public int Size;
		public int BigSize;
		public Color color = Color.white;
		public Color selectedColor = Color.white;
		public string FontName = "FontMain";
		public Color SecondaryColor = Color.white;
		
		public GameFontInfo (){}
		
		/// <summary>
		/// Color is a struct, so the copied colours can change without affecting the source.
		/// </summary>
		public GameFontInfo (GameFontInfo otherToClone)
		{
			Size = otherToClone.Size;
			BigSize = otherToClone.BigSize;
			color = otherToClone.color;
			selectedColor = otherToClone.selectedColor;
			FontName = otherToClone.FontName;
			SecondaryColor = otherToClone.SecondaryColor;
		}
	}
}
