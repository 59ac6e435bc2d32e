/*
 * Generic view that shows data of type T, a message, a message that closes after a delay, or a
 * processing state.
 */
namespace AssemblyCSharp
{
	public interface IDataView<T> : IMVCItem, IView
	{
		void EnterMessageMode(string term);
		void MessageAndClose(string term, float delay);
		void EnterDataMode (T data);
		void EnterProcessingMode(string term);
	}
}
