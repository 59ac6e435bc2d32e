/*
 * Selection event data: the chosen item and its index, both fixed at construction.
 */
using System;

namespace AssemblyCSharp
{
	public class GameItemSelectedEventArgs : EventArgs
	{
		public int Index { get; private set; }

		public GUIComponent Item { get; private set; }

		public GameItemSelectedEventArgs(int index, GUIComponent item)
		{
			Index = index;
			Item = item;
		}
	}
}
