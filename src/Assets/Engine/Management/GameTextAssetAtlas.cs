/*
 * Atlas whose frames come from a text asset with one frame per line: a name followed by x, y,
 * width and height, separated by whitespace. Numbers are parsed with the invariant culture. Each y
 * is flipped before the frame is stored under its name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GameTextAssetAtlas : GameAtlas
	{
		public TextAsset Frames;
		
		public GameTextAssetAtlas ()
		{
		}
		
		private float ClampPixel(float pixel, float messuare)
		{
			decimal dPixel = (decimal)pixel;
			decimal dMessuare = (decimal)messuare;
			dMessuare = Math.Round(dMessuare);
			dPixel *= dMessuare;
			dPixel = Math.Round(dPixel);
			dPixel /= dMessuare;
			return (float)dPixel;
		}
		
		protected override Dictionary<string, GameAtlasFrame> LoadDictionary ()
		{
			var dict = new  Dictionary<string, GameAtlasFrame> ();
			
			// Without a texture or a frame file the atlas is empty; only a missing texture is
			// logged.
			if (Texture == null) {
				GameLogger.ErrorLog ("No Texture on atlas");
				return dict;
			}
			
			if (Frames == null) {
				return dict;
			}
			
			using (StreamReader reader = new StreamReader (new MemoryStream (Frames.bytes))) {
				string line = null;
				while ((line = reader.ReadLine ()) != null) {
					var splitLine = Regex.Split (line, @"\s+");
					// A line with fewer than five fields ends reading, so any lines after it are
					// ignored.
					if (splitLine.Length < 5) {
						break;
					}
					
					string name = splitLine [0];
					Rect rect = new Rect (float.Parse (splitLine [1], CultureInfo.InvariantCulture), float.Parse (splitLine [2], CultureInfo.InvariantCulture), float.Parse (splitLine [3], CultureInfo.InvariantCulture), float.Parse (splitLine [4], CultureInfo.InvariantCulture));
					
					// Converts a y measured from the top into one measured from the bottom: y 0.1
					// with height 0.2 becomes 0.7.
					float invertedY = (1f - rect.yMax);
					
					rect = new Rect (rect.x, invertedY, rect.width, rect.height);
					
					
					// A repeated frame name makes Dictionary.Add throw.
					dict.Add (name, new GameAtlasFrame (name, rect));
				}
			}
			return dict;
		}
	}
}
