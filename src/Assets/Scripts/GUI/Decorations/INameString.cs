/*
 * Declares a single method that returns a name string.
 */
using System;

namespace AssemblyCSharp{
	public interface INameString
	{
		String GetName ();
	}
}
