/*
 * A position reduced to its rate, the time it was taken and a validity check.
 */
using System;

namespace AssemblyCSharp
{
	public interface ISimplePosition
	{
		decimal GetRate();
		DateTime GetTakenTime();
		bool IsValid();
	}
}
