/*
 * Exposes a popup count and a lookup of popup info by name.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
	public interface IGUIPopupList {
		int Count { get; }
		GUIPopupInfo Get(String name);
	}
}
