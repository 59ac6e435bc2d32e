/*
 * Gathers the main views: data dialogs typed by their model (sell, rollover, double-up), asset and
 * game selection, position data, login, password change and modal notifications. The simple and
 * forex take-position dialogs share one cancel-confirmation contract, and the update dialog adds a
 * close event to a modal view.
 */
namespace AssemblyCSharp
{
	public interface IAppMainView : IMVCItem {
		IReloadableDataView<SellDialogModelData> SellView { get; }
		IDataView<RolloverDialogData> RolloverView { get; }
		IDataView<DoubleUpDialogData> DoubleUpView { get; }
		IAssetSelectionView AssetSelectionView { get; }
		ICancelConfirmationView SimpleTakePositionDialog { get; }
		ICancelConfirmationView ForexTakePositionDialog{ get; }
		IGameSelectionView GameSelectionView { get; }
		IPositionDataView PositionDataView { get; }
		ILoginView LoginView { get; }
		IView PasswordChange { get; }
		INotificationView GenralNotification { get; }
		IModalView RegulationNotification { get; }
		IModalView ConnectionRetryNotification { get; }
		IEventModalView UpdateDialog { get; }
	}
}
