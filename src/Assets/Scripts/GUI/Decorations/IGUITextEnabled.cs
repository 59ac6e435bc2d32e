/*
 * Exposes a read-only Text string for GUI objects that carry text.
 */
namespace AssemblyCSharp
{
	public interface IGUITextEnabled  {
		string Text { get; }
	}
}
