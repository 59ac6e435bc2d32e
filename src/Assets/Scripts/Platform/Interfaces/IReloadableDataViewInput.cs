/*
 * Input for a reloadable view; its Reload event asks listeners to reload.
 */
using System;

namespace AssemblyCSharp
{
	public interface IReloadableDataViewInput : IDataViewInput
	{
		event Action Reload;
	}
}
