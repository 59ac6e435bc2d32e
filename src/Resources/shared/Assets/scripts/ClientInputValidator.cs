/*
 * Defines integer codes for the kind of input a form field holds: -1 means no validation, and 0 to
 * 18 cover email, names, country, currency, phone, personal ID, passwords, captcha, amount, card
 * type, CVV, birthday, state, city, address, zip code and email login. The class holds only these
 * constants.
 */
using AssemblyCSharp;
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
	public class ClientInputValidator
	{
		public const int InputType_NoValidation = -1;

		public const int InputType_Email 		= 0;
		public const int InputType_FirstName 	= 1;
		public const int InputType_LastName 	= 2;
		public const int InputType_Country 	= 3;
		public const int InputType_Currency 	= 4;
		public const int InputType_PhoneNumber    = 5;
		public const int InputType_PersonalId     = 6;
		public const int InputType_Password 	= 7;
		public const int InputType_RepeatPassword = 8;
		public const int InputType_Captcha 	= 9;
		public const int InputType_Amount 	  = 10;
		public const int InputType_CreditCardType = 11;
		public const int InputType_CVV 		  = 12;
		public const int InputType_Birthday 		= 13;
		public const int InputType_State			= 14;
		public const int InputType_City			= 15;
		public const int InputType_Address			= 16;
		public const int InputType_ZipCode			= 17;
		public const int InputType_Email_Login 	= 18;
	}
}
