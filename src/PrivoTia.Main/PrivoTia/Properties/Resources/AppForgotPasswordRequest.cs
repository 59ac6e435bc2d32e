/*
 * Forgot-password request holding the email, captcha and auth URL fixed at construction, with
 * settable result fields; GetCaptcha satisfies ICaptchaValidateEnabled by returning the stored
 * captcha.
 */
using LitJson;

namespace AssemblyCSharp
{
    public class AppForgotPasswordRequest : ICaptchaValidateEnabled
    {
        public string Email { get; private set; }
        public string Captcha { get; private set; }
        public string AuthUrl { get; private set; }

        public string Message { get; set; }
        public bool HasErrors { get; set; }
        /// <summary>
        /// Errors are kept as raw LitJson data, not parsed into fields.
        /// </summary>
        public JsonData Errors { get; set; }

        public bool CaptchaValid { get; set; }

        public AppForgotPasswordRequest(string email, string captcha, string authUrl)
        {
            AuthUrl = authUrl;
            Email = email;
            Captcha = captcha;
        }

        public string GetCaptcha()
        {
            return Captcha;
        }
    }
}
