using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
    /// <summary>
    /// The customer's session: the login view and its input, logging in and out, opening an account,
    /// the forgotten-password request and the captcha check.
    /// </summary>
    public class AppUserModel : AppInnerModelBase
    {
        private ILoginView mView;
        private ILoginInput mInput;
        private bool mLoginPending;

        public AppUserModel(AppMainModel mainModel, ILoginView view, ILoginInput input)
            : base(mainModel)
        {
            mView = view;
            mInput = input;
        }

        public event EventHandler<PlatformLoggedInEventArgs> OnLoggedIn;

        public event EventHandler<EventArgs> OnLoggedOut;

        public override void InnerInitialize()
        {
            mInput.Login += Login;
            MainModel.Connection.OnLoggedIn += LoggedIn;
            MainModel.Connection.OnLoggedOut += LoggedOut;
            MainModel.Connection.OnError += Error;
        }

        /// <summary>
        /// Opens the login view, unless the customer is logged in already.
        /// </summary>
        public void StartLoginFlow()
        {
            if (MainModel.Connection.IsLoggedIn)
                return;

            mView.Open();
        }

        private void Login(Dictionary<string, string> loginData)
        {
            mLoginPending = true;
            MainModel.Connection.Login(loginData);
        }

        public void Logout()
        {
            MainModel.Connection.Logout();
        }

        private void LoggedIn(object sender, PlatformLoggedInEventArgs e)
        {
            mLoginPending = false;
            mView.Close();

            if (OnLoggedIn != null)
                OnLoggedIn(this, e);

            // a customer whose regulation is still active is reminded to finish it
            AppPlatfromCustomerSpecificData customer = MainModel.CustomerSpecificData;
            if (customer != null && customer.regulation != null && customer.regulation.IsObject
                && customer.regulation.AsDictionary().ContainsKey("isActive") && customer.regulation["isActive"].ToString() == "true")
                MainModel.App.View.RegulationNotification.Open();
        }

        private void LoggedOut(object sender, EventArgs e)
        {
            if (OnLoggedOut != null)
                OnLoggedOut(this, e);
        }

        // an error while a login is on its way is the login's answer
        private void Error(object sender, PlatformErrorEventArgs e)
        {
            if (!mLoginPending)
                return;

            mLoginPending = false;
            mView.DisplayErrorMessage(e.Id);
        }

        public void CreateAccount(AppCreateAccountRequestData request, Action<AppCreateAccountRequestData> callback)
        {
            CreateAccountAction action = new CreateAccountAction(request, callback, MainModel.App, MainModel.Connection);
            MainModel.Connection.TakeAction(action);
        }

        public void ForgotPassword(AppForgotPasswordRequest request, Action<AppForgotPasswordRequest> callback)
        {
            ForgotPasswordAction action = new ForgotPasswordAction(request, callback, MainModel.Connection);
            MainModel.Connection.TakeAction(action);
        }
    }
}
