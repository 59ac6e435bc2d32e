/*
 * Step one of the account-registration form: birthday, nationality, address, city, zip and
 * employment status, plus extra fields chosen by the employment status. Initialize hooks the
 * connection. The form is built only when the connection reports it is initialized, so ClearAll
 * and Start depend on that having happened. Start fills the combos and their validators from the
 * account data. Changing employment status swaps the conditional fields, and their validators, in
 * and out of the form. Submit shows all errors, stops if any validator fails, and otherwise posts
 * every field to the platform endpoint. Fields that do not apply are sent as empty strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace AssemblyCSharp
{
	public class GUIRegulationRegistrationPhase1Dialog :GUILayoutPanel, IMVCItem
	{
		private GUILabel mCaption;
		private GUIListPanel mForm;
		/// <summary>
		/// Validators of the fields currently in the form; EmploymentStatusCahnged keeps it in step
		/// with the conditional fields.
		/// </summary>
		private List<IInputValidator> mValidators;

		private GUIBirthdayField mBirthDay;
		private GUICheckCombo mNationality;
		private GUICheckField mAddress;
		private GUICheckField mCity;
		private GUICheckField mZip;

		/// <summary>
		/// The fields below are conditional. They are created once, then added to or removed from
		/// mForm as the employment status changes.
		/// </summary>
		private GUICheckCombo mEmploymentStatus;
		private GUICheckCombo mNatureOfBusiness;
		private GUICheckField mOrganizationName;
		private GUICheckField mOrganizationActivities;
		private GUICheckField mEmployeePosition;
		private GUICheckCombo mFundsSource;

		private GUISubmitLayout mSubmit;
		private GUILoadingAnimation mAnimation;

		private AppMyAccountDataObject mMyAccountDataObject;
		/// <summary>
		/// Index of the previously chosen employment status, telling which conditional fields are
		/// in the form. It starts at 0 because it is an int field.
		/// </summary>
		int mLastEmploymentStatus;

		public GUIRegulationRegistrationPhase1Dialog (PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Open_Account_Popup)
		{
		}

		/// <summary>
		/// The form is created from the connection's OnInitialized event, not here. Each login
		/// clears the fixed fields.
		/// </summary>
		public void Initialize(){

			Game.Model.Connection.OnInitialized += Initilize;
			Game.Model.Connection.OnLoggedIn += delegate(object sender, PlatformLoggedInEventArgs e)
			{
				ClearAll();
			};
		}

		/// <summary>
		/// Order matters: RefreshData runs first, then the controls are built, and ClearAll can run
		/// only once they exist.
		/// </summary>
		void Initilize (object sender, System.EventArgs e)
		{
			RefreshData();
			CreateForm();
			ClearAll();
		}

		/// <summary>
		/// Resets only the always-present fields. Index -1 means no selection, and the selected
		/// text is blanked to match.
		/// </summary>
		public void ClearAll(){
			mBirthDay.Clear ();
			mNationality.Field.SelectedIndex = -1;
			mNationality.Field.InnerItem.Selected.Text = string.Empty;
			mAddress.Field.Text = string.Empty;
			mCity.Field.Text = string.Empty;
			mZip.Field.Text = string.Empty;
			mEmploymentStatus.Field.SelectedIndex = -1;
			mEmploymentStatus.Field.InnerItem.Selected.Text = string.Empty;
		}

		private void CreateForm(){
			mValidators = new List<IInputValidator>();

			AddChild(mCaption = new GUILabel(
				Game, AppLayoutNames.Unity_Label_Caption, string.Empty, Game.Resources.CreateAccountDialogCaptionFont));

			mCaption.Alignment = TextAnchor.MiddleLeft;
			mCaption.SetResourceText("Step1");

			mForm = new GUIListPanel(Game, AppLayoutNames.Unity_List_Fields);
			mForm.Proportional = true;

			// Birthday
			mForm.AddChild(mBirthDay = new GUIBirthdayField(Game, AppLayoutNames.Unity_Field_Birthday));
			// The birthday validator checks the day, month and year controls together and reports
			// to one shared error label.
			mBirthDay.SetInputValidator(new GUIBirthdayInputValidator(
				Game, mBirthDay.Day, mBirthDay.Month, mBirthDay.Year, mBirthDay.Error, InputErrors.Geniral));
			mValidators.Add(mBirthDay.InputValidator);
			mBirthDay.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont,
				Game.Resources.CreateAccountDialogTextFieldErrorFont);

			// nationality
			mForm.AddChild(mNationality = new GUICheckCombo(Game, string.Empty));
			mValidators.Add(mNationality.InputValidator);

			mNationality.Field.InnerItem.Selected.EmptyText = "Nationality";
			mNationality.Field.InnerItem.Selected.ToogleLabel(false);
			mNationality.Field.AutoList = true;
			mNationality.Field.InnerItem.Selected.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mNationality.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);

			mForm.AddChild(mAddress = new GUICheckField(Game, string.Empty));
			mAddress.SetInputValidator(new GUIFieldInputValidator(Game, mAddress.Field, mAddress.Error, InputTypes.General));
			mValidators.Add(mAddress.InputValidator);
			mAddress.Field.EmptyText = "Address";
			mAddress.Field.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mAddress.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);

			mForm.AddChild(mCity = new GUICheckField(Game, string.Empty));
			mCity.SetInputValidator(new GUIFieldInputValidator(Game, mCity.Field, mCity.Error, InputTypes.General));
			mValidators.Add(mCity.InputValidator);
			mCity.Field.EmptyText = "City";
			mCity.Field.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mCity.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);

			mForm.AddChild(mZip = new GUICheckField(Game, string.Empty));
			mZip.SetInputValidator(new GUIFieldInputValidator(Game, mZip.Field, mZip.Error, InputTypes.Zip));
			mValidators.Add(mZip.InputValidator);
			mZip.Field.EmptyText = "Zip";

			mZip.Field.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mZip.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);
			// Numeric is set on the zip field, which also uses the Zip input type in its
			// validator.
			mZip.Field.Numeric = true;

			mForm.AddChild(mEmploymentStatus = new GUICheckCombo(Game, string.Empty));
			mValidators.Add(mEmploymentStatus.InputValidator);

			mEmploymentStatus.Field.InnerItem.Selected.EmptyText = "EmploymentStatus";
			mEmploymentStatus.Field.InnerItem.Selected.ToogleLabel(false);
			mEmploymentStatus.Field.AutoList = true;
			mEmploymentStatus.Field.InnerItem.Selected.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mEmploymentStatus.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);
			mEmploymentStatus.Field.ItemSelected += EmploymentStatusCahnged;

			// The next four fields are built but not added to mForm or mValidators here;
			// EmploymentStatusCahnged adds them for the matching status.
			mNatureOfBusiness = new GUICheckCombo(Game, string.Empty);
			mNatureOfBusiness.Field.InnerItem.Selected.EmptyText = "NatureOfBusinessEmployed";
			mNatureOfBusiness.Field.InnerItem.Selected.ToogleLabel(false);
			mNatureOfBusiness.Field.AutoList = true;
			mNatureOfBusiness.Field.InnerItem.Selected.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mNatureOfBusiness.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);

			mOrganizationName = new GUICheckField(Game, string.Empty);
			mOrganizationName.Field.EmptyText = "OrganizationName";
			mOrganizationName.Field.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mOrganizationName.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);

			mOrganizationActivities = new GUICheckField(Game, string.Empty);
			mOrganizationActivities.Field.EmptyText = "OrganizationActivities";
			mOrganizationActivities.Field.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mOrganizationActivities.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);

			mEmployeePosition = new GUICheckField(Game, string.Empty);
			mEmployeePosition.Field.EmptyText = "EmployeePosition";
			mEmployeePosition.Field.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mEmployeePosition.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);

			mFundsSource = new GUICheckCombo(Game, string.Empty);
			mFundsSource.Field.InnerItem.Selected.EmptyText = "FundSources";
			mFundsSource.Field.InnerItem.Selected.ToogleLabel(false);
			mFundsSource.Field.AutoList = true;
			mFundsSource.Field.InnerItem.Selected.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mFundsSource.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);


			// Submit is added after the fixed fields. It has to stay last, so
			// EmploymentStatusCahnged removes and re-adds it around the conditional fields.
			mForm.AddChild(mSubmit = new GUISubmitLayout(Game, string.Empty, "Continue"));
			mSubmit.Submit.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
			mSubmit.Submit.OnClick += SubmitClick;

			// Tab order covers only the always-present fields, from birthday through employment
			// status.
			int tabIndex = 0;
			mBirthDay.TabIndex = tabIndex++;
			mNationality.TabIndex = tabIndex++;
			mAddress.TabIndex = tabIndex++;
			mCity.TabIndex = tabIndex++;
			mZip.TabIndex = tabIndex++;
			mEmploymentStatus.TabIndex = tabIndex++;

			AddChild(mForm);
			IsTabEndPoint = true;
			mDefaultEnter = mSubmit.Submit;
		}


		/// <summary>
		/// Stops at the first invalid validator; ExposeErrors is what makes every field show its
		/// error.
		/// </summary>
		private bool IsFormValid(){
			foreach (IInputValidator item in mValidators) {
				if (!item.IsValid()) {
					return false;
				}
			}
			return true;
		}

		private void ExposeErrors(){
			foreach (IInputValidator item in mValidators) {
				item.Apply();
			}
		}

		/// <summary>
		/// Call after MyAccountData is available. Each combo gets its item list and the same
		/// strings as valid values for its validator. Loading is switched off so a new attempt
		/// starts with an active submit button.
		/// </summary>
		public void Start(){
			mSubmit.ToogleLoading(false);
			mMyAccountDataObject = Game.Model.Connection.MyAccountData;
			List<GUIComponent> list = ListItemCreator.FromStrings (Game,mMyAccountDataObject.GetStrings(mMyAccountDataObject.Nationalities),
				Game.Resources.CreateAccountComboFontWhite);
			mNationality.Field.Items.SetItems (list, true);
			mNationality.InputValidator.SetValids(mMyAccountDataObject.GetStrings(mMyAccountDataObject.Nationalities));


			list = ListItemCreator.FromStrings (Game,mMyAccountDataObject.GetStrings(mMyAccountDataObject.EmploymentStatuses),
				Game.Resources.CreateAccountComboFontWhite);
			mEmploymentStatus.Field.Items.SetItems (list, true);
			mEmploymentStatus.InputValidator.SetValids(mMyAccountDataObject.GetStrings(mMyAccountDataObject.EmploymentStatuses));

			list = ListItemCreator.FromStrings (Game,mMyAccountDataObject.GetStrings(mMyAccountDataObject.BusinesNatures),
				Game.Resources.CreateAccountComboFontWhite);
			mNatureOfBusiness.Field.Items.SetItems (list, true);
			mNatureOfBusiness.InputValidator.SetValids(mMyAccountDataObject.GetStrings(mMyAccountDataObject.BusinesNatures));


			list = ListItemCreator.FromStrings (Game,mMyAccountDataObject.GetStrings(mMyAccountDataObject.FundSources),
				Game.Resources.CreateAccountComboFontWhite);
			mFundsSource.Field.Items.SetItems (list, true);
			mFundsSource.InputValidator.SetValids(mMyAccountDataObject.GetStrings(mMyAccountDataObject.FundSources));
		}

		/// <summary>
		/// Removal depends on the previous index: 0 removes all four employment fields, 1 removes
		/// only the nature of business, and any other value removes the funds source. Submit is
		/// then taken out, the fields for the new status are added, and submit is added back, so it
		/// always ends up last. The validator list is updated in the same steps so IsFormValid
		/// checks only what is on screen.
		/// </summary>
		void EmploymentStatusCahnged (object sender, GameItemSelectedEventArgs e)
		{

			if (mLastEmploymentStatus == 0) {
				mForm.RemoveChild(mNatureOfBusiness);
				mValidators.Remove(mNatureOfBusiness.InputValidator);
				mForm.RemoveChild(mOrganizationName);
				mValidators.Remove(mOrganizationName.InputValidator);
				mForm.RemoveChild(mOrganizationActivities);
				mValidators.Remove(mOrganizationActivities.InputValidator);
				mForm.RemoveChild(mEmployeePosition);
				mValidators.Remove(mEmployeePosition.InputValidator);

			} else if (mLastEmploymentStatus == 1) {
				mForm.RemoveChild(mNatureOfBusiness);
				mValidators.Remove(mNatureOfBusiness.InputValidator);
			} else {
				mForm.RemoveChild(mFundsSource);
				mValidators.Remove(mFundsSource.InputValidator);
			}

			mForm.RemoveChild(mSubmit);

			if (mEmploymentStatus.Field.SelectedIndex == (int)CFDEmploymentStatus.Employed) {
				mForm.AddChild(mNatureOfBusiness);
				mValidators.Add(mNatureOfBusiness.InputValidator);
				mForm.AddChild(mOrganizationName);
				mValidators.Add(mOrganizationName.InputValidator);
				mForm.AddChild(mOrganizationActivities);
				mValidators.Add(mOrganizationActivities.InputValidator);
				mForm.AddChild(mEmployeePosition);
				mValidators.Add(mEmployeePosition.InputValidator);
			} else if (mEmploymentStatus.Field.SelectedIndex == (int)CFDEmploymentStatus.SelfEmployed) {
				mForm.AddChild(mNatureOfBusiness);
				mValidators.Add(mNatureOfBusiness.InputValidator);
			} else {
				mForm.AddChild(mFundsSource);
				mValidators.Add(mFundsSource.InputValidator);

			}

			mForm.AddChild(mSubmit);
		
			// Remembered so the next change knows which fields to remove.
			mLastEmploymentStatus = mEmploymentStatus.Field.SelectedIndex;
			RequestLayout ();
		}

		

		private void SubmitClick(){
	
			// Errors are applied before validation so all invalid fields are marked at once, not
			// only the first.
			ExposeErrors();

			if (!IsFormValid()){
				return; }

			// Each status fills only its own values; the rest stay empty and are still sent.
			string EmploymentEmpNature = string.Empty;
			string orgName = string.Empty;
			string orgActivities = string.Empty;
			string employeePosition = string.Empty;
			string employeeSelfEmpNature = string.Empty;
			string fundSourcesRetired = string.Empty;
			string fundSourcesnotIncome = string.Empty;
			string fundSourcesnotUnEmployed = string.Empty;

			if (mEmploymentStatus.Field.SelectedIndex == (int)CFDEmploymentStatus.Employed) {
				// The combo index is mapped to a key by position in the dictionary's key sequence,
				// which relies on the items being listed in that key order. With no selection
				// (-1), an empty string is sent.
				EmploymentEmpNature = mNatureOfBusiness.Field.SelectedIndex > -1 ?
					mMyAccountDataObject.BusinesNatures.Keys.ElementAt (mNatureOfBusiness.Field.SelectedIndex):string.Empty;
				orgName = mOrganizationName.Field.Text;
				orgActivities = mOrganizationActivities.Field.Text;
				employeePosition = mEmployeePosition.Field.Text;
			} else if (mEmploymentStatus.Field.SelectedIndex == (int)CFDEmploymentStatus.SelfEmployed) {
				employeeSelfEmpNature = mNatureOfBusiness.Field.SelectedIndex > -1 ?
					mMyAccountDataObject.BusinesNatures.Keys.ElementAt (mNatureOfBusiness.Field.SelectedIndex):string.Empty;
			} else  if (mEmploymentStatus.Field.SelectedIndex == (int)CFDEmploymentStatus.Retired) {
				fundSourcesRetired = mMyAccountDataObject.FundSources.Keys.ElementAt (mFundsSource.Field.SelectedIndex);
			} else  if (mEmploymentStatus.Field.SelectedIndex == (int)CFDEmploymentStatus.Student) {
				fundSourcesnotIncome = mMyAccountDataObject.FundSources.Keys.ElementAt (mFundsSource.Field.SelectedIndex);
			} else  if (mEmploymentStatus.Field.SelectedIndex == (int)CFDEmploymentStatus.UnEmployed) {
				fundSourcesnotUnEmployed = mMyAccountDataObject.FundSources.Keys.ElementAt (mFundsSource.Field.SelectedIndex);
			}

			// Endpoint address built from the application's base URL and the current language.
			string URL = string.Format("{0}/PlatformAjax/getJsonFile/RunJsonMethod/OpenAccount/regulationCysecPhase1?lang={1}",
				((PrivotiaApplication)Game).BaseUrl,
				Game.Model.LangaugeModel.CurrentLanguage);
			HttpEnabledConnection.PlatformRequest request = new HttpEnabledConnection.PlatformRequest(URL, false, false);
			// Day and month send the zero-based index plus one, so index 0 becomes 1. Year sends
			// the selected text.
			request.AddField("dayOfBirth", mBirthDay.Day.SelectedIndex+1);
			request.AddField ("monthOfBirth", mBirthDay.Month.SelectedIndex+1);
			request.AddField ("yearOfBirth", mBirthDay.Year.InnerItem.SelectedText);
			request.AddField("nationality",  mMyAccountDataObject.Nationalities.Keys.ElementAt (mNationality.Field.SelectedIndex));

			request.AddField ("addressLineOne", mAddress.Field.Text);
			request.AddField ("addressLineTwo", string.Empty);
			request.AddField ("townOrCity", mCity.Field.Text);
			request.AddField ("postcode", mZip.Field.Text);
			request.AddField ("employmentStatus", mMyAccountDataObject.EmploymentStatuses.Keys.ElementAt (mEmploymentStatus.Field.SelectedIndex));
			request.AddField ("natureOfBusinessEmp", EmploymentEmpNature);
			request.AddField ("natureOfBusinessSelf", employeeSelfEmpNature);

			request.AddField ("organizationName", orgName);
			request.AddField ("organizationActivities", orgActivities);
			request.AddField ("employeePosition", employeePosition);

			request.AddField ("fundSourcesRetired", fundSourcesRetired);
			request.AddField ("fundSourcesStudent", fundSourcesnotIncome);
			request.AddField ("fundSourcesUnEmployed", fundSourcesnotUnEmployed);

			request.AddField ("submitInput", "true");
			// Loading is shown before the request is handed to the connection; Start switches it
			// off again.
			mSubmit.ToogleLoading(true);
			Game.Model.Connection.RegulationPhase(request);
		}
	}
}
