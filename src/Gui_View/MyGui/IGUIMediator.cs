/*
 * Declares GUI pass start and end hooks, id updating, repaint permission, the current event and
 * the mouse position.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public interface IGUIMediator  {
		int UpdateId( int currentId );
		bool AllowRepaint { get; }
		GUIMediatorEventType GetCurrentEvent();
		void GUIStart();
		void GUIEnd();
		Vector2 GUIMousePosition { get; }
	}
}
