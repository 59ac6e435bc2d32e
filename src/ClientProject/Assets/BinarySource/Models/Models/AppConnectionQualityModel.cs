using System;

using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// Tracks connection failure and, once per connection, runs the version check before the login
    /// flow starts.
    /// </summary>
    public class AppConncetionQualityModel : AppInnerModelBase
    {
        private bool mFailed = false;
        private bool mShowLogin = true;

        public AppConncetionQualityModel(AppMainModel model)
            : base(model)
        {

        }

        /// <summary>
        /// Triggerd when we try to relogin the user after connection failure.
        /// on connection failure event.
        /// </summary>
        public event Action ConnectionReattempt;

        /// <summary>
        /// Acts only after ConnectionFailed has set mFailed, so repeated calls start at most one
        /// new connection per failure.
        /// </summary>
        public void ReattemptConnection()
        {
            if (mFailed)
            {
                // Re-arms the one-time version check and login in the OnLanguageChanged handler
                // for the new connection.
                mShowLogin = true;
                mFailed = false;
                // Raised before Initialize, so subscribers reset their state before the new
                // connection's events arrive.
                if (ConnectionReattempt != null)
                    ConnectionReattempt();

                MainModel.Connection.Initialize();
            }
        }

        /// <summary>
        /// This metho is here becaus events occuring while the soft update dialog is shown are 'Lost', and we want to replace data after it has been overriden.
        /// is Text loading from resources. replacing data must be done with the new data. same goes for banner loading etc..
        /// </summary>
        /// <returns></returns>
        public bool CheckVersion()
        {
            string currentVersion = MainModel.App.Version;

            // The forced update is checked first and wins over the prompt. A null current version
            // always forces the update.
            if (currentVersion == null || CompareVersions(currentVersion, MainModel.Config.MinVersion) < 0)
            {
                MainModel.App.View.UpdateDialog.OpenModal("Force");
                return true;
            }

            // Versions up to and including DialogVersion get the prompt. Returning true keeps the
            // caller from starting the login flow directly.
            if (CompareVersions(currentVersion, MainModel.Config.DialogVersion) <= 0)
            {
                MainModel.App.View.UpdateDialog.OpenModal("Prompt");
                return true;
            }

            return false;

        }

        /// <summary>
        /// Compares dot-separated parts numerically, and a missing part counts as "0". For example,
        /// "1.2" &lt; "1.10" because 2 &lt; 10, and "1.2" equals "1.2.0". A part that is not an
        /// integer falls back to string.Compare, and a null side sorts first.
        /// </summary>
        private static int CompareVersions(string a, string b)
        {
            if (a == null || b == null)
                return string.Compare(a, b);
            string[] pa = a.Split('.');
            string[] pb = b.Split('.');
            int count = Math.Max(pa.Length, pb.Length);
            for (int i = 0; i < count; i++)
            {
                string sa = i < pa.Length ? pa[i] : "0";
                string sb = i < pb.Length ? pb[i] : "0";
                int na, nb;
                int result = (int.TryParse(sa, out na) && int.TryParse(sb, out nb)) ? na.CompareTo(nb) : string.Compare(sa, sb);
                if (result != 0)
                    return result;
            }
            return 0;
        }

        /// <summary>
        /// Same rules as CheckVersion but opens no dialog, so the two must be kept in step.
        /// </summary>
        public bool CheckVersionWithoutOpenUpdateDialog()
        {
            string currentVersion = MainModel.App.Version;

            if (currentVersion == null || CompareVersions(currentVersion, MainModel.Config.MinVersion) < 0)
            {
                return true;
            }

            if (CompareVersions(currentVersion, MainModel.Config.DialogVersion) <= 0)
            {
                return true;
            }

            return false;

        }

        public override void InnerInitialize()
        {
            MainModel.App.Controller.Idle +=
                () =>
                {
                    if (MainModel.Config.ForcedLoginScreen == true && MainModel.Connection.IsLoggedIn == false)
                    {

                        // go to login screen.
                        MainModel.UserModel.StartLoginFlow();
                    }
                };

            MainModel.Connection.OnLoggedOut +=
                (sender, e) =>
                {
                    // A lost session shows a notification instead of the login flow, even when
                    // ForcedLoginScreen is set.
                    if (e is EventArg<string> && (((EventArg<string>)e).Data == "sessionLost"))
                    {
                        MainModel.ShowNotification("error", "SessionLostError");
                    }
                    else if (MainModel.Config.ForcedLoginScreen == true)
                    {
                        MainModel.UserModel.StartLoginFlow();
                    }
                };

            MainModel.Connection.ConnectionFailed +=
                (sender, e) =>
                {
                    mFailed = true;
                    // show notifaction.
                    MainModel.App.View.ConnectionRetryNotification.OpenModal(null);
                };

            MainModel.Connection.OnLanguageChanged +=
                 (sender, e) =>
                 {
                     // Runs only once per connection. Later language changes do not repeat the
                     // version check or the login.
                     if (!mShowLogin)
                         return;

                     mShowLogin = false;

                     if (!CheckVersion())
                         MainModel.UserModel.StartLoginFlow();
                 };

            // after the soft update prompt the program goes on to the login, as without it
            MainModel.App.View.UpdateDialog.OnClose += () => MainModel.UserModel.StartLoginFlow();
        }

    }
}
