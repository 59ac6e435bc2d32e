/*
 * Checks a card number field and a CVV field together. The error label is shown and written, and
 * ErrorRaised or ErrorCleard is raised. The constructor does not subscribe to the fields'
 * TextChanged, so checks run only when InputChanged is called by a caller or through Apply. The
 * first failing check sets the message and stops, so emptiness is reported before a number error
 * and a number error before a CVV error.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
public class GUICreditCardInputValidator : IInputValidator
{
    private GUIComponent mHolder;
	private PrivotiaApplicationBase mApp;
	private GUIField mNumber;
    private GUIField mCVV;
    private GUILabel mError;
	private int mInputType;
    private IEnumerable<INameString> mValids;
    private string mTextToValid;

      public GUICreditCardInputValidator(PrivotiaApplicationBase app, GUIField number, GUIField cvv, GUILabel error,  int inputType)
	{
		mApp = app;
		mNumber = number;
        mCVV = cvv;
        mError = error;
        mError.Visible = true;
		mInputType = inputType;

		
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

    public void SetValids(object valids)
    {
        mValids = (IEnumerable<INameString>)valids;
    }

    public void SetDrawableNames(string normal, string error)
    {
    }

    public void InputChanged(object sender, EventArgs e)
	{
        if (mNumber.Text.Length == 0 || mCVV.Text.Length == 0)
        {
            if (ErrorRaised != null)
            {
                ErrorRaised(this, new ErrorEventArgs("missingFields"));
            }
            mError.SetResourceText("missingFields");
            return;
        }

        ulong temp;
        
        // Both fields must parse as ulong, so digits only within ulong range. For example "4111
        // 1111" fails because of the inner space and reports missingCreditCardNumber.
        if (!ulong.TryParse(mNumber.Text, out temp))
        {
            mError.SetResourceText("missingCreditCardNumber");
            if (ErrorRaised != null)
            {
                ErrorRaised(this, new ErrorEventArgs("missingCreditCardNumber"));
            }
            return;
        }

        if (!ulong.TryParse(mCVV.Text, out temp))
        {
            mError.SetResourceText("missingCVV");
            if (ErrorRaised != null)
            {
                ErrorRaised(this, new ErrorEventArgs("missingCVV"));
            }
            return;
        }
			
		mError.Text = string.Empty;
        if (ErrorCleard != null)
        {
            ErrorCleard(this, EventArgs.Empty);
        }
    }

    public void Apply()
    {
        InputChanged(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// True only when the last check left the error label empty.
    /// </summary>
    public bool IsValid()
    {
        return mError.Text.Length == 0;
    }
}
}
