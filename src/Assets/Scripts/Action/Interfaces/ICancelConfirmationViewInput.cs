/*
 * Extends confirmation and data-view input with a parameterless event for a cancelled operation.
 */
using System;

namespace AssemblyCSharp
{
	public interface ICancelConfirmationViewInput : IConfirmationViewInput, IDataViewInput {
		event Action OperationCancelled;
	}
}
