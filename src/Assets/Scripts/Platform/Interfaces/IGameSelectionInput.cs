/*
 * Exposes events for selecting an index object or a game by string.
 */
using System;

namespace AssemblyCSharp
{
	public interface IGameSelectionInput {
		event Action< object > IndexSelected;
		event Action< string > GameSelected;
	}
}
