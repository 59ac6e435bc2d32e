/*
 * Enumerates mouse-down, mouse-up, or no event, as reported by a GUI mediator.
 */
namespace AssemblyCSharp
{
	public enum GUIMediatorEventType {
		MouseDown, MouseUp, None
	}
}
