/*
 * A notification view that is set by type and term strings and raises OnClose.
 */
using System;

namespace AssemblyCSharp
{
	public interface INotificationView : IMVCItem, IView {
		event Action OnClose;
		void Set( string type, string term );
	}
}
