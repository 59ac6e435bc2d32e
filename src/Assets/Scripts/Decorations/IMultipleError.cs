/*
 * Declares a single method that returns errors as LitJson JsonData.
 */
using LitJson;

namespace AssemblyCSharp
{
	public interface IMultipleError
	{
		JsonData GetErrors();
	}
}
