/*
 * Event data for a multi-select choice: the item's id and its index.
 */
using System;

namespace AssemblyCSharp
{
	public class MultiSelectItemSelectedEventArgs : EventArgs
	{
		public string Id { get; private set; }

		public int Index { get; private set; }

		public MultiSelectItemSelectedEventArgs(string id, int index)
		{
			Id = id;
			Index = index;
		}
	}
}
