/*
 * Checks a birthday picked from three comboboxes (day, month and year) and writes the outcome into
 * an error label. IsValid treats an empty label as valid. Each combobox's ItemSelected event calls
 * InputChanged, and Apply calls it directly. InputChanged builds a month/day/year string from the
 * selected indices and the year button's text, parses it with the invariant culture, and requires
 * at least 6574 days since that date. Every failure sets a resource message and switches all three
 * fields to the error background, while success clears the label and restores the normal
 * background.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace AssemblyCSharp {
	public class GUIBirthdayInputValidator: IInputValidator {
		public enum InputTypeId { Birthday = ClientInputValidator.InputType_Birthday }
		private GUIComponent mHolder;
		private GUICombobox mDay;
		private GUICombobox mMonth;
		private GUICombobox mYear;
		private PrivotiaApplicationBase mApp;
		private GUILabel mError;
		private int mInputType;
		private IEnumerable<INameString> mValids;
		
		private string mFieldDrawableNameNormal;
		private string mFieldDrawableNameError;
		
		/// <summary>
		/// Subscribes to all three comboboxes, so every selection re-runs the full check. The
		/// background sprite names are read once from the common sprite sheet.
		/// </summary>
		public GUIBirthdayInputValidator(PrivotiaApplicationBase app, GUICombobox day, GUICombobox month, GUICombobox year, GUILabel error, int inputType) {
			mDay = day;
			mDay.ItemSelected+= this.InputChanged;
			mMonth = month;
			mMonth.ItemSelected += this.InputChanged;
			mYear = year;
			mYear.ItemSelected += this.InputChanged;
			mApp = app;
			mError = error;
			mInputType = inputType;
			
			mFieldDrawableNameNormal = app.Resources.SpriteSheetCommon.Unity_Image_OpenAccount_Field.Name;
			mFieldDrawableNameError = app.Resources.SpriteSheetCommon.Unity_Image_OpenAccount_Field_error.Name;
		}
		
		public void SetHolder(GUIComponent holder) {
			mHolder = holder;
		}
		
		public GUIComponent GetHolder() {
			return mHolder;
		}
		
		public void SetDrawableNames(string normal, string error) {
		}
		
		public void Apply() {
			this.InputChanged(this, EventArgs.Empty);
		}
		
		public void SetValids(object valids) {
			mValids = (IEnumerable<INameString>)valids;
		}
		
		public void InputChanged(object sender, System.EventArgs e) {
			// An index of -1 (no selection) becomes 0, which the next check treats as a missing
			// field. Otherwise the index becomes the 1-based day or month number.
			var day = mDay.SelectedIndex + 1;
			var month = mMonth.SelectedIndex + 1;
			// The year index is used only for the missing-field test. The year value itself comes
			// from the selected button's text.
			var year = mYear.SelectedIndex + 1;
			if( day == 0 || month == 0 || year == 0 ) {
				mError.SetResourceText("missingFields");
				
				mDay.InnerItem.BackgroundDrawable = mFieldDrawableNameError;
				mMonth.InnerItem.BackgroundDrawable = mFieldDrawableNameError;
				mYear.InnerItem.BackgroundDrawable = mFieldDrawableNameError;
				return;
			}
			
			if(mYear.SelectedItem == null && mMonth.SelectedItem == null && mDay.SelectedItem == null) return;
			
			var yearString = ((GUIButton)mYear.SelectedItem).Text;
			// Example: month index 2, day index 4 and year text "1990" give "03/05/1990". The
			// invariant culture reads this as 5 March 1990. A date that does not exist, such as
			// "02/31/1990", fails TryParse and takes the missingFields path.
			String textToConvert = month.ToString("00") + "/" + day.ToString("00") + "/" + yearString;
			DateTime convertedDate;
			if(!DateTime.TryParse(textToConvert, CultureInfo.InvariantCulture, DateTimeStyles.None, out convertedDate)) {
				mError.SetResourceText("missingFields");
				mDay.InnerItem.BackgroundDrawable = mFieldDrawableNameError;
				mMonth.InnerItem.BackgroundDrawable = mFieldDrawableNameError;
				mYear.InnerItem.BackgroundDrawable = mFieldDrawableNameError;
				return;
			}
			// Whole days from the parsed date to now. Eighteen years of 365.25 days is 6574.5, so
			// 6574 or more days counts as old enough.
			double days = (DateTime.UtcNow - convertedDate).TotalDays;
			//MinimumAge is 18
			if(days >= 6574){
				mError.Text = string.Empty;
				mDay.InnerItem.BackgroundDrawable = mFieldDrawableNameNormal;
				mMonth.InnerItem.BackgroundDrawable = mFieldDrawableNameNormal;
				mYear.InnerItem.BackgroundDrawable = mFieldDrawableNameNormal;
			}else{
				mError.SetResourceText("birthdayAgeLimit");
				mDay.InnerItem.BackgroundDrawable = mFieldDrawableNameError;
				mMonth.InnerItem.BackgroundDrawable = mFieldDrawableNameError;
				mYear.InnerItem.BackgroundDrawable = mFieldDrawableNameError;
			}
		}
		
		/// <summary>
		/// Only meaningful after InputChanged has run at least once. Before that, whatever text the
		/// label started with decides the result.
		/// </summary>
		public bool IsValid() {
			return mError.Text.Length == 0;
		}
	}
}
