/*
 * Exposes the main screen's dialogs and containers under view interfaces and input interfaces. The
 * sell, rollover, double-up, confirmation, game-selection, position-info and login objects serve
 * on both sides. Nothing is cached: a property read before the screen builds its parts returns
 * whatever the screen holds at that moment. Idle can fire only after Initialize has subscribed to
 * the screen controller's OnClear.
 */
using System;

namespace AssemblyCSharp
{
    //
    // the main view and controller in one: it hands out the main screen's dialogs and containers.
    // It is created before the screen builds them, so each is read from the screen when asked.
    //
    public class AppMainViewController : IAppMainView, IAppMainController
    {
        /// <summary>
        /// The application whose MainScreen is read on every property access.
        /// </summary>
        private PrivotiaApplication mApp;

        // raised when the last popup closes
        public event Action Idle;

        public AppMainViewController(PrivotiaApplication app)
        {
            mApp = app;
        }

        /// <summary>
        /// Read anew on each get, so it always reflects the app's current MainScreen.
        /// </summary>
        private GameMainScreen Screen
        {
            get { return mApp.MainScreen; }
        }

        public void Initialize()
        {
            // Screen.Initialize runs before the subscription below. Each call to Initialize adds
            // another OnClear handler, so Idle would then fire once per call.
            Screen.Initialize();
            Screen.Controller.OnClear += () =>
            {
                if (Idle != null)
                {
                    Idle();
                }
            };
        }

        // view

        public IReloadableDataView<SellDialogModelData> SellView { get { return Screen.SellDialog; } }
        public IDataView<RolloverDialogData> RolloverView { get { return Screen.RolloverDialog; } }
        public IDataView<DoubleUpDialogData> DoubleUpView { get { return Screen.DoubleUpDialog; } }
        /// <summary>
        /// Asset selection and position info belong to the desk, not to the screen itself.
        /// </summary>
        public IAssetSelectionView AssetSelectionView { get { return Screen.Desk.AssetTypeContainer; } }
        public ICancelConfirmationView SimpleTakePositionDialog { get { return Screen.ConfirmationDialog; } }
        public ICancelConfirmationView ForexTakePositionDialog { get { return Screen.ForexConfirmationDialog; } }
        /// <summary>
        /// The screen itself serves as the game-selection view and, further down, as its input.
        /// </summary>
        public IGameSelectionView GameSelectionView { get { return Screen; } }
        public IPositionDataView PositionDataView { get { return Screen.Desk.PositionInfoContainer; } }
        public ILoginView LoginView { get { return Screen.LoginDialog; } }
        public IView PasswordChange { get { return Screen.ChangePasswordDialog; } }
        public INotificationView GenralNotification { get { return Screen.NotificationDialog; } }
        public IModalView RegulationNotification { get { return Screen.RegulationDialog; } }
        public IModalView ConnectionRetryNotification { get { return Screen.ConnectionRetry; } }
        public IEventModalView UpdateDialog { get { return Screen.UpdateDialog; } }

        // controller

        public IReloadableDataViewInput SellViewInput { get { return Screen.SellDialog; } }
        public IOptionInput RolloverViewInput { get { return Screen.RolloverDialog; } }
        public IAssetSelectionInput AssetSelectionInput { get { return Screen.Desk.AssetTypeContainer; } }
        public ICancelConfirmationViewInput SimpleTakePositionInput { get { return Screen.ConfirmationDialog; } }
        public ICancelConfirmationViewInput ForexTakePositionInput { get { return Screen.ForexConfirmationDialog; } }
        public IGameSelectionInput GameSelectionInput { get { return Screen; } }
        public IPositionDataInput PositionDataInput { get { return Screen.Desk.PositionInfoContainer; } }
        public IDataViewInput DoubleupInput { get { return Screen.DoubleUpDialog; } }
        /// <summary>
        /// The same login dialog as LoginView, here serving as the login input.
        /// </summary>
        public ILoginInput Login { get { return Screen.LoginDialog; } }
    }
}
