/*
 * Declares a node in a GUI component tree: parent lookup, child add, remove and contains checks,
 * notice of an ancestor change, enumeration of children, and a tab endpoint flag.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IGUIContainer {
		IGUIContainer GetParent();

		bool AddChild( GUIComponent comp );
		bool RemoveChild( GUIComponent comp );
		bool ContainsChild(GUIComponent comp);

		void NotifyChildrenAncestorChanged();

		IEnumerable< GUIComponent > Children { get; }
		bool IsTabEndPoint { get; set; }
	}
}
