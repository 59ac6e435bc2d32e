/*
 * A view that is told through PositionDataRefresh to refresh its position data.
 */
namespace AssemblyCSharp
{
	public interface IPositionDataView
	{
		void PositionDataRefresh();
	}
}
