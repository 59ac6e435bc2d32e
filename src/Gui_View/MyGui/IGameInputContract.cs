/*
 * Abstracts pointer input: position, held and just-pressed or just-released states, escape, and
 * mouse wheel changes.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public interface IGameInputContract
	{
		Vector2 Position { get; }
		bool IsDown { get; }
		bool IsJustDown { get; }
		bool IsJustUP { get; }
		bool IsEscape { get; }
		void OnGUI();
		
		float WheelDelta { get; }
		bool HasWheelChanged { get; }
	}
}
