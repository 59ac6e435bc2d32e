/*
 * Adds an OnClose event to the modal view contract.
 */
using System;

namespace AssemblyCSharp
{
	public interface IEventModalView : IModalView {
		event Action OnClose;
	}
}
