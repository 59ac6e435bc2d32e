/*
 * Exposes a click event that uses the standard EventHandler signature with sender and args.
 */
using System;

namespace AssemblyCSharp
{
	public interface IGUIClickable  {
		event EventHandler OnClickWithArgs;
	}
}
