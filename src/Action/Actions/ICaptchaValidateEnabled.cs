/*
 * Declares a contract that exposes a captcha string and a settable validity flag.
 */
namespace AssemblyCSharp
{
	public interface ICaptchaValidateEnabled {
		string GetCaptcha();
		bool CaptchaValid { get; set; }
	}
}
