/*
 * Splits the target width into TotalCells equal cells, centres a block of ActiveCells of them, and
 * returns the cell at Index.
 */
using System;
using UnityEngine;
namespace AssemblyCSharp
{
	public class CellMatcher : IGameLayoutScreenMatcher
	{
		public int TotalCells
		{
			get;
			set;
		}

		public int ActiveCells
		{
			get;
			set;
		}

		public int Index
		{
			get;
			set;
		}

		public CellMatcher ()
		{
		}

		public Rect Match (ScreenConfiguration originalScreen, Rect originalPosition, Rect within)
		{
			// With width 400, 4 cells, 2 active and Index 1: each cell is 100 wide, the block
			// starts at 100, and the result's x is 200.
			float fact = within.width / this.TotalCells;
			float width = fact * this.ActiveCells;
			float start = within.x + (within.width - width) * 0.5f;
			float x = start + this.Index * fact;
			return new Rect (x, within.y, fact, within.height);
		}
	}
}
