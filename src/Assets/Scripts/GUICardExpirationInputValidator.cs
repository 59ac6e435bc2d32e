/*
 * Checks a card expiry chosen with year and month comboboxes. InputChanged writes "missingFields"
 * if either has no selection (index -1) and clears the label otherwise, and IsValid treats an
 * empty label as valid. The constructor does not subscribe to the comboboxes, so the check runs
 * only through Apply or an outside call to InputChanged.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp {
	public class GUICardExpirationInputValidator : IInputValidator {
		private GUIComponent mHolder;
		private PrivotiaApplicationBase mApp;
		private GUICombobox mYear;
		private GUICombobox mMonth;
		private GUILabel mError;
		private int mInputType;
		private IEnumerable<INameString> mValids;
		
		private string mTextToValid;
		
		public GUICardExpirationInputValidator(PrivotiaApplicationBase app, GUICombobox year, GUICombobox month, GUILabel error, int inputType ) {
			mApp = app;
			mYear = year;
			mMonth = month;
			mError = error;
			// The error label is shown from the start, so the message appears as soon as
			// InputChanged writes it.
			mError.Visible = true;
			mInputType = inputType;
		}
		
		public GUIComponent GetHolder() {
			return mHolder;
		}
		public void SetHolder(GUIComponent holder) {
			mHolder = holder;	
		}
		public void SetValids(object valids) {
			mValids = (IEnumerable<INameString>)valids;
		}
		
		public void SetDrawableNames(string normal, string error) {
		}
		
		public void InputChanged(System.Object sender, EventArgs e) {
			if(mYear.SelectedIndex == -1 || mMonth.SelectedIndex == -1) {
				mError.SetResourceText("missingFields");
				return;
			} else {
				mError.Text = string.Empty;
			}
		}
		
		public void Apply() {
			this.InputChanged(this, EventArgs.Empty);
		}
		
		public bool IsValid() {
			return mError.Text.Length == 0;
		}
	}
}
