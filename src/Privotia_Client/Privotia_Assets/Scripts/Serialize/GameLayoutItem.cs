/*
 * Serializable value that pairs a layout item's name with its Unity Rect position.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	[Serializable]
	public struct GameLayoutItem
	{
		public Rect  Position;
		public String Name;
	}
}
