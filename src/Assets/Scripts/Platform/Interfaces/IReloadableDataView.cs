/*
 * A data view that can also be put into reload mode, given a text term.
 */
namespace AssemblyCSharp
{
	public interface IReloadableDataView<T> : IDataView<T>
	{
		void EnterReloadMode(string term);
	}
}
