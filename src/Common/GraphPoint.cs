/*
 * Value type pairing a decimal rate with the time it applies to, one point of a rate graph.
 */
using System;

namespace AssemblyCSharp
{
	public struct GraphPoint
	{
		public decimal Rate;
		public DateTime Time;
		
		public GraphPoint (decimal rate, DateTime time)
		{
			Rate = rate;
			Time = time;
		}
	}
}
