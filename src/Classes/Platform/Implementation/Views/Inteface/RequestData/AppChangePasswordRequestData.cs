/*
 * Holds the current, new and repeated password for a change request, fixed at construction, with
 * writable HasErrors, Message and Errors for the outcome.
 */
using System;

using LitJson;

namespace AssemblyCSharp
{
    public class AppChangePasswordRequestData
    {
        public AppChangePasswordRequestData(string password, string newPassword, string repeatPassword)
        {
            Password = password;
            NewPassword = newPassword;
            RepeatPassword = repeatPassword;
        }

        /// <summary>
        /// Each of the three values must be non-null and contain a non-whitespace character, so "
        /// " fails after Trim. NewPassword and RepeatPassword are not compared with each other
        /// here.
        /// </summary>
        public bool IsValid()
        {
            if (Password == null || Password.Trim().Length == 0)
            {
                return false;
            }
            if (NewPassword == null || NewPassword.Trim().Length == 0)
            {
                return false;
            }

            if (RepeatPassword == null || RepeatPassword.Trim().Length == 0)
            {
                return false;
            }

            return true;
        }

        public string Password { get; private set; }
        public string NewPassword { get; private set; }
        public string RepeatPassword { get; private set; }
        public bool HasErrors { get; set; }
        public string Message { get; set; }
        public JsonData Errors { get; set; }
    }
}
