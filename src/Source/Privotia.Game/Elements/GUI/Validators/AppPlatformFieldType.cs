/*
 * Each member takes its value from the matching ClientInputValidator input-type constant. Casting
 * a member to int therefore gives the type that validator checks for that field.
 */
namespace AssemblyCSharp
{
	/// <summary>
	/// Input types of the platform's form fields, as GUIFieldInputValidator checks them.
	/// </summary>
	public enum AppPlatformFieldType
	{
		email = ClientInputValidator.InputType_Email,
		firstName = ClientInputValidator.InputType_FirstName,
		lastName = ClientInputValidator.InputType_LastName,
		password = ClientInputValidator.InputType_Password,
		/// <summary>
		/// The repeat field of a password change uses the repeat-password type.
		/// </summary>
		change_password_repeat_new_password = ClientInputValidator.InputType_RepeatPassword,
		captcha = ClientInputValidator.InputType_Captcha,
		AmountOfMoney = ClientInputValidator.InputType_Amount,
		CVV = ClientInputValidator.InputType_CVV,
		city = ClientInputValidator.InputType_City,
		street = ClientInputValidator.InputType_Address,
		/// <summary>
		/// The login field that takes an email or a customer id uses the login email type, not the
		/// plain email type.
		/// </summary>
		emailOrCustomerId = ClientInputValidator.InputType_Email_Login
	}
}
