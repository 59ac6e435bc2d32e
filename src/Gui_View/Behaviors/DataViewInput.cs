/*
 * Declares Approve and Cancel events for data view inputs.
 */
using System;

namespace AssemblyCSharp
{
	public interface IDataViewInput
	{
		event Action Approve;
		event Action Cancel;
	}
}
