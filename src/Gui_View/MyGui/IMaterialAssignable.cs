/*
 * Wraps a Unity Material in an IMaterial through a factory method.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public interface IMaterialAssignable
	{
		IMaterial CreateMaterial( Material mat );
	}
}
