/*
 * Checks that a radio group has a selection. When nothing is selected it shows the "missingFields"
 * resource text in an error label, and otherwise it clears that label. The check runs on each
 * radio selection event and on Apply. IsValid reads the result back from the label text, so the
 * label itself holds the validation state.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIRadioValidator : IInputValidator
	{
		private GUIComponent mHolder;
		private RegulationRadioController mRegulationRadioController;
		private GUILabel mError;
		private PrivotiaApplicationBase mApp;
		
		public GUIRadioValidator(PrivotiaApplicationBase app,RegulationRadioController radioController, GUILabel error)
		{
			mApp = app;
			mRegulationRadioController = radioController;
			mError = error;
			mRegulationRadioController.RadioSelected += () => CheckValidity();
		}

		public GUIComponent GetHolder ()
		{
			return mHolder;
		}

		public void SetHolder (GUIComponent holder)
		{
			mHolder = holder;
		}

		public void Apply ()
		{
			CheckValidity ();
		}

		public void CheckValidity ()
		{
			if(mRegulationRadioController.GetSelectedIndex() == -1)
			{
				mError.SetResourceText("missingFields");
			}
			else
			{
				mError.Text = string.Empty;
			}
		}

		public void SetValids (object valids)
		{
			//Nothing to do here
		}

		public bool IsValid ()
		{
			return mError.Text.Length == 0;
		}

		public void SetDrawableNames (string normal, string error)
		{
		}
		
		
	}
}
