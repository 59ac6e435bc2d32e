/*
 * A data view over AppTakePositionData that adds no members.
 */
namespace AssemblyCSharp
{
	public interface IConfirmationView : IDataView<AppTakePositionData>
	{
	}
}
