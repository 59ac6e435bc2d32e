/*
 * Combines a take-position data view with a confirmation view and adds an entry point for cancel
 * mode.
 */
namespace AssemblyCSharp
{
	public interface ICancelConfirmationView : IDataView<AppTakePositionData>, IConfirmationView {
		void EnterCancelMode(AppTakePositionData data);
	}
}
