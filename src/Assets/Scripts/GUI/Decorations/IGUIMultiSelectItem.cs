/*
 * Declares a string id and a factory that creates a named GUI component for an application.
 */
using System;
using UnityEngine;
using AssemblyCSharp;

namespace AssemblyCSharp
{
	public interface IGUIMultiSelectItem  {
		String Id { get; }

		GUIComponent CreateComponent(PrivotiaApplicationBase app, String name);
	}
}
