using UnityEngine;

namespace AssemblyCSharp
{
	// A combobox item whose text in the list differs from the text the combobox shows once it is chosen (SelectionText).
	public class GUIComboboxSelectionItem : GUIButton, IGUISelectionText
	{
		public GUIComboboxSelectionItem (PrivotiaApplicationBase app, GameFontInfo font, string text, string selectionText)
			: base (app, string.Empty, null)
		{
			TapOnly = true;
			SetText (font, TextAnchor.MiddleCenter, text);
			SelectionText = selectionText;
		}

		public string SelectionText { get; private set; }
	}
}
