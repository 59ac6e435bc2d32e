/*
 * Exposes parameterless Approve and Cancel events for a confirmation step.
 */
using System;

namespace AssemblyCSharp
{
	public interface IConfirmationViewInput
	{
		event Action Approve;
		event Action Cancel;
	}
}
