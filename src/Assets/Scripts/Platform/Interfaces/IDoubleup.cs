/*
 * Checks whether a position can be doubled up at a rate, and requests a double-up with an optional
 * callback.
 */
using System;

namespace AssemblyCSharp
{
	public interface IDoubleup {
		bool CanDoubleUp(AppPlatformPositionBase position, decimal currentRate);
		void DoubleUp( AppDoubleUpRequest request, Action< AppDoubleUpRequest > callback = null);
	}
}
