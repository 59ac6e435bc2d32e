/*
 * Adds an option-selection event to the approve and cancel data-view events.
 */
using System;

namespace AssemblyCSharp
{
	public interface IOptionInput : IDataViewInput {
		event Action < AppPlatformOptionBase > OptionSelect;
	}
}
