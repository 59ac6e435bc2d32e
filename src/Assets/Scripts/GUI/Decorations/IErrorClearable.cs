/*
 * Declares Clear and ClearError operations for components that carry an error state.
 */
namespace AssemblyCSharp
{
	public interface IErrorClearable{
		void Clear();
		void ClearError();
	}
}
