/*
 * Validates one text field by input type. Every TextChanged, and every Apply, copies the text and
 * runs Validate. The result sets the field's HasError flag and the error label, and raises
 * ErrorRaised or ErrorCleard. Validate returns a resource key for the error, or null when the text
 * is acceptable.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace AssemblyCSharp
{
	public class GUIFieldInputValidator : IInputValidator
	{
		/// <summary>
		/// Maps friendly names onto the numeric field-type values used in mInputType.
		/// </summary>
		public enum InputTypeId { Email = AppPlatformFieldType.email, PersonalId = ClientInputValidator.InputType_PersonalId, Password = AppPlatformFieldType.password, PasswordRepeat = AppPlatformFieldType.change_password_repeat_new_password, Captcha = AppPlatformFieldType.captcha }
		private GUIComponent mHolder;
		protected PrivotiaApplicationBase mApp;
		protected GUIField mCom;
		protected GUILabel mError;		
		protected int mInputType;
		/// <summary>
		/// Optional whitelist. Text that exactly matches one entry's name is accepted before any
		/// type rule runs.
		/// </summary>
		protected IEnumerable<INameString> mValids;
		protected string mTextToValid;
		 
		public  GUIFieldInputValidator(PrivotiaApplicationBase app, GUIField com, GUILabel error, int inputType)
		{
			mApp = app;
			mCom = com;			
			mError = error;
			mInputType = inputType;
			
			com.TextChanged += InputChanged;
			
		}

		public GUIComponent GetHolder()
		{
			return mHolder;
		}
		
		public void SetHolder (GUIComponent holder)
		{
			mHolder = holder;
		}	 
		
		public event EventHandler ErrorRaised;
		public event EventHandler ErrorCleard;

        public void SetDrawableNames(string normal, string error)
        {			
		    mCom.BackgroundDrawableName = normal;
		    mCom.ErrorBackgroundDrawableName = error;
        }

        public void SetValids(object valids)
        {
            mValids = (IEnumerable<INameString>)valids;
        }

        /// <summary>
        /// Overload resolution picks this one for any argument statically typed as a non-generic or
        /// generic IEnumerable. Each element is cast to string and wrapped in a
        /// ValidationSingleName.
        /// </summary>
        public void SetValids(System.Collections.IEnumerable valids)
        {
            List<ValidationSingleName> list = new List<ValidationSingleName>();
            foreach (string item in valids)
            {
                list.Add(new ValidationSingleName(item));
            }
            mValids = list;
        }

        public void Apply()
        {
            InputChanged(this, System.EventArgs.Empty);
        }
		
		/// <summary>
		/// Listeners on ErrorCleard and ErrorRaised run before HasError and the label change.
		/// IsValid called from inside a handler therefore still reports the previous result.
		/// </summary>
		public virtual void InputChanged(object sender, EventArgs e)
		{			
             mTextToValid = mCom.Text;
			var error = Validate();
			
			if(error == null)
			{
				if(ErrorCleard != null)
				{
					ErrorCleard(this, EventArgs.Empty);
				}				
				mCom.HasError = false;
				mError.Text = string.Empty;
			}
			else
			{
				if(ErrorRaised != null)
				{
					ErrorRaised(this, new ErrorEventArgs(error));
				}
				mCom.HasError = true;
				mError.SetResourceText(error);
			}						
		}

        public bool IsValid()
        {
            return mError.Text.Length == 0;
        }

        /// <summary>
        /// Empty or null text gives "missingFields". Text matching a whitelist entry is accepted,
        /// and text not matching one falls through to the type rules below. Types with no rule here
        /// are accepted.
        /// </summary>
        public string Validate()
        {					
			var temp = mTextToValid;				
			
			if(temp == null || temp.Length == 0)
			{	
				return  "missingFields";
			} 
			else if( mValids != null && mValids.Count() > 0)
			{
				foreach(var item in mValids)
				{
					if(item.GetName() == temp)
					{						
						return null;
					}
				}
			}
			
			// When customer-id login is on, this type accepts only text that parses as ulong, so
			// all digits.
			if(mInputType == (int)AppPlatformFieldType.emailOrCustomerId && mApp.Config.loginByCustomerId)
			{	
				ulong id;
				
				if(ulong.TryParse(temp, out id))
				{					
					return null;
				}
				return  "invalidCustomerId";				
			} 
			else if(mInputType == (int)AppPlatformFieldType.email || (mInputType == (int)AppPlatformFieldType.emailOrCustomerId && !mApp.Config.loginByCustomerId))
			{				
				if(temp.Contains("@") && temp.Contains(".") && temp.Length >= 3 && !temp.EndsWith(".") && !temp.StartsWith("@"))
				{		
					return null;
				}
				return "invalidEmail";
			} 
			else if( mInputType == (int)AppPlatformFieldType.firstName 
			        || mInputType == (int)AppPlatformFieldType.lastName
			        || mInputType == (int)AppPlatformFieldType.street
			        || mInputType == (int)AppPlatformFieldType.city)
			{
			return null;
			} 
			else if(mInputType == (int)AppPlatformFieldType.password) 
			{
				if(temp.Length >= 6)
				{
					return null;
				}
				return "invalidPassword";
			}
			else if(mInputType == (int)AppPlatformFieldType.change_password_repeat_new_password)
			{
				// For this type only a whitelist match passes; any other non-empty text is
				// rejected.
				return "repeatNewPassword";
			}
			else if(mInputType == (int)AppPlatformFieldType.captcha)
			{
				// The captcha, amount and CVV rules each accept only text that parses as ulong, so
				// no sign, decimals or inner spaces.
				ulong captchaID;
				
				if(ulong.TryParse(temp, out captchaID))
				{					                                				
				    return null;
				}					                                
                return "pleaseEnterCaptchaCode";
			}
			else if((int)AppPlatformFieldType.AmountOfMoney == mInputType)
			{
				ulong amount;
				
				if(ulong.TryParse(temp, out amount))
				{					                                				
				    return null;
				}					                                
                return "DepositFundsWrongFigure";
			}
			else if((int)AppPlatformFieldType.CVV == mInputType)
			{
				ulong CVV;
				
				if(ulong.TryParse(temp, out CVV))
				{					                                				
				    return null;
				}					                                
                return "mobileApps.missingCVV";
			}

			return null;
		}
	}
}
