/*
 * Abstract contract for chart data: emptiness and validity checks, earliest time, last point,
 * total span, and the rate range within a viewed time window.
 */
using System;

namespace AssemblyCSharp
{

	public abstract class AppGraphDataBase
	{
		public abstract bool HasData ();
		public abstract bool IsEmpty ();
		public abstract DateTime MinimumTime ();
		public abstract bool IsValid ();
		public abstract GraphPoint LastPoint ();
		public abstract void GetMinMax (TimeSpan viewTime, out decimal min, out decimal max);
		public abstract TimeSpan TotalTime ();

	}
}
