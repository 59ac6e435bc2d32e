/*
 * Declares a single parameterless Start method that returns a bool.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public interface IMaterial
	{
		bool Start();
	}
}
