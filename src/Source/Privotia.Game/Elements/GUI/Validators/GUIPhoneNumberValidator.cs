/*
 * Checks the three parts of a phone number, which are country prefix, prefix and number. The check
 * runs whenever any of them changes and on Apply. Only emptiness is tested. Each empty field gets
 * the error sprite and the label shows "missingFields", while filled fields get the normal sprite.
 * The label is cleared only when all three are filled, and IsValid reads that label.
 */
using System;

namespace AssemblyCSharp
{
    public class GUIPhoneInputValidator : IInputValidator
    {
        private GUIComponent mHolder;
        private GUIField mCountryPrefix;
        private GUIField mPrefix;
        private GUIField mNumber;
        private string mFieldDrawableNameNormal;
        private string mFieldDrawableNameError;
        private string mTextToValid;
        private GUILabel mError;
        private PrivotiaApplicationBase mApp;

        public GUIPhoneInputValidator(PrivotiaApplicationBase app, 
					GUIField fieldCountryPrefix,
					GUIField fieldPrefix,
					GUIField fieldNumber, 
					GUILabel error,
				  	int inputType)
		{
            mApp = app;
            mError = error;
			
            mCountryPrefix = fieldCountryPrefix;
            mCountryPrefix.TextChanged += InputChanged;
            
    		mPrefix = fieldPrefix;
			mPrefix.TextChanged += InputChanged;
    
            mNumber = fieldNumber;
			mNumber.TextChanged += InputChanged;

            // Sprite names come from the common sprite sheet, so SetDrawableNames has nothing to
            // change.
            mFieldDrawableNameNormal = app.Resources.SpriteSheetCommon.Unity_Image_OpenAccount_Field.Name;
            mFieldDrawableNameError = app.Resources.SpriteSheetCommon.Unity_Image_OpenAccount_Field_error.Name;
		}
		
		public GUIComponent GetHolder()
		{
			return mHolder;
		}
		
		public void SetHolder (GUIComponent holder)
		{
			mHolder = holder;
		}	 
		
		public void SetDrawableNames(string normal, string error)
        {			
        }
		
		public void InputChanged(object sender, EventArgs e)
		{            
            string countryPrefixError = "missingFields";

            if (mCountryPrefix.Text.Length > 0)
            {
                countryPrefixError = null;
            }      

            string prefixError = "missingFields";

            if (mPrefix.Text.Length > 0)
            {
                prefixError = null;
            }

            string numberError = "missingFields";

            if (mNumber.Text.Length > 0)
            {
                numberError = null;
            }

            // For example, with country prefix and number filled but prefix empty, the label keeps
            // "missingFields". The prefix field turns to the error sprite and the other two to
            // normal.
            if (countryPrefixError == null && prefixError == null && numberError == null)
            {
                mError.Text = string.Empty;
            }

            if (countryPrefixError == null)
            {
                mCountryPrefix.BackgroundDrawableName = mFieldDrawableNameNormal;
            }
            else
            {
                mError.SetResourceText(countryPrefixError);
                mCountryPrefix.BackgroundDrawableName = mFieldDrawableNameError;
            }

            if (prefixError == null)
            {
                mPrefix.BackgroundDrawableName = mFieldDrawableNameNormal;
            }
            else
            {
                mError.SetResourceText(prefixError);
                mPrefix.BackgroundDrawableName = mFieldDrawableNameError;
            }

            if (numberError == null)
            {
                mNumber.BackgroundDrawableName = mFieldDrawableNameNormal;
            }
            else
            {
                mError.SetResourceText(numberError);
                mNumber.BackgroundDrawableName = mFieldDrawableNameError;
            }
		}

        public void Apply()
        {
            InputChanged(this, System.EventArgs.Empty);
        }

        public bool IsValid()
        {
            return mError.Text.Length == 0;
        }

        public void SetValids(object valids)
        {
            
        }
    }
}
