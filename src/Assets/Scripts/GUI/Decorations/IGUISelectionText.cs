/*
 * Extends the text contract with a separate selection text string.
 */
namespace AssemblyCSharp
{
	public interface IGUISelectionText : IGUITextEnabled  {
		string SelectionText { get; }
	}
}
