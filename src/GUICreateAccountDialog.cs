/*
 * Builds and runs an account-registration form inside a popup panel. Initialize hooks the
 * connection: once it is initialized, CreateForm builds the fields, puts one validator per
 * checkable field into mValidators and sets the tab order. HandleTermsLoaded fills the country and
 * currency combos and resets the form. SubmitClick exposes all validation errors, gathers values
 * (forced config values win over user choices), checks the minimum age and sends a request to the
 * user model. CreateDone handles only the reply to the latest request, clearing the form on
 * success or mapping server errors back onto fields. Optional fields stay null when their config
 * flag is off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUICreateAccountDialog : GUILayoutPanel, IMVCItem
    {
        /// <summary>
        /// Minimum age in days, checked in SubmitClick against the birthday: 6570 days is 18 years
        /// of 365 days. The check counts elapsed days from the connection clock, not calendar
        /// birthdays.
        /// </summary>
        private const double DAYS_IN_MINIMUM_CREATE_ACCOUNT_AGE = 6570d;

        private GUILabel mCaption;
        private GUIButton mSubCaption;
        private GUIListPanel mForm;
        private GUILabel mRequired;
        private GUICheckField mFirstName;
        private GUICheckField mLastName;
        private GUICheckField mEmail;
        private GUICheckField mPassword;
        private GUICheckField mPasswordRepeat;
        private GUICheckField mPersonalId;
        private GUICheckCombo mCountry;
        private GUICheckCombo mCurrency;
        private GUIGenderSelectLayout mGeneder;
        private GUIBirthdayField mBirthDay;
        private GUICaptchaContainer mCaptcha;
        private GUIPhoneLayout mPhone;
        private GUISubmitLayout mSubmit;
        private GUIAcceptTermsLayout mTerms;
        private GUIAcceptTermsLayout mParenersTerms;
        /// <summary>
        /// Last request sent; CreateDone compares each reply against it so that replies to older
        /// submissions are ignored.
        /// </summary>
        private AppCreateAccountRequestData mRequest;
        private GUILoadingAnimation mAnimation;
        /// <summary>
        /// Every validator added in CreateForm, in form order; ExposeErrors applies all of them and
        /// IsFormValid requires all of them to pass.
        /// </summary>
        private List<IInputValidator> mValidators;

        public GUICreateAccountDialog (PrivotiaApplicationBase app, string name) : base (app, name, AppLayoutNames.Unity_Open_Account_Popup)
        {
            // Subscribed in the constructor, before CreateForm has run; HandleTermsLoaded touches
            // the combos and calls ClearAll, so it needs the form to be built already.
            app.TermsLoaded += HandleTermsLoaded;
        }

        /// <summary>
        /// Raised when the sub-caption button is clicked; nothing happens when no handler is
        /// attached.
        /// </summary>
        public event Action Login;

        /// <summary>
        /// Wraps two fields in one dual-column row added to mForm, giving them tab indexes 0 and 1
        /// within the row; the row is returned so the caller can give it its own place in the
        /// form's tab order.
        /// </summary>
        GUILayoutPanel AddAligned (GUIComponent left, GUIComponent right)
        {
            var container = new GUILayoutPanel (Game, AppLayoutNames.Unity_Field_Dual_popup_Layout);
            left.TabIndex = 0;
            right.TabIndex = 1;

            left.SetUniqeName (AppLayoutNames.Unity_Field_Dual_popup);
            right.SetUniqeName (AppLayoutNames.Unity_Field_Dual_popup2);
            container.AddChild (left);
            container.AddChild (right);
            mForm.AddChild (container);
            return container;
        }




        /// <summary>
        /// Builds the whole form once, after the connection is initialized. Fields are added to
        /// mForm in display order, optional ones only when their config flag is set; mForm itself
        /// joins the panel after the captcha, and the submit row is appended last. The tab
        /// numbering at the end must repeat the same optional-field checks, because skipped fields
        /// are null.
        /// </summary>
        private void CreateForm ()
        {
            mValidators = new List<IInputValidator> ();
            AddChild (mCaption = new GUILabel (Game, AppLayoutNames.Unity_Label_Caption, string.Empty, Game.Resources.CreateAccountDialogCaptionFont));
            mCaption.Alignment = TextAnchor.MiddleLeft;
            mCaption.SetResourceText ("openAccount");
            AddChild (mSubCaption = new GUIButton (Game, AppLayoutNames.Unily_Label_SubCaption));
            mSubCaption.SetTextResources (Game.Resources.CreateAccountDialogSubCaptionFont, TextAnchor.MiddleLeft, "openAccountAllreadyHaveAnAccountQuestion");
            mSubCaption.MakeUnderlined ();
            mForm = new GUIListPanel (Game, AppLayoutNames.Unity_List_Fields);
            mForm.Proportional = true;

            // The name validators receive the type ids 1 and 2 as plain numbers, while the other
            // validators use named InputTypeId values.
            mFirstName = new GUICheckField (Game, string.Empty, AppLayoutNames.Unity_Field_Dual_popup);
            mFirstName.SetInputValidator (new GUIFieldInputValidator (Game, mFirstName.Field, mFirstName.Error, 1));
            mValidators.Add (mFirstName.InputValidator);

            mFirstName.Field.EmptyText = "firstName";
            mFirstName.Field.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont);
            mFirstName.Error.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldErrorFont);

            mLastName = new GUICheckField (Game, string.Empty, AppLayoutNames.Unity_Field_Dual_popup);
            mLastName.SetInputValidator (new GUIFieldInputValidator (Game, mLastName.Field, mLastName.Error, 2));
            mValidators.Add (mLastName.InputValidator);

            mLastName.Field.EmptyText = "lastName";
            mLastName.Field.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont);
            mLastName.Error.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldErrorFont);

            var nameRow = AddAligned (mFirstName, mLastName);

            mForm.AddChild (mEmail = new GUICheckField (Game, string.Empty));
            mEmail.SetInputValidator (new GUIFieldInputValidator (Game, mEmail.Field, mEmail.Error, (int)(GUIFieldInputValidator.InputTypeId.Email)));
            mValidators.Add (mEmail.InputValidator);

            mEmail.Field.EmptyText = "email";
            mEmail.Field.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont);
            mEmail.Error.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldErrorFont);

            if (Game.Model.Config.ShowNewAccountBirthday)
            {
                mForm.AddChild (mBirthDay = new GUIBirthdayField (Game, AppLayoutNames.Unity_Field_Birthday));
                mBirthDay.SetInputValidator (new GUIBirthdayInputValidator (Game, mBirthDay.Day, mBirthDay.Month, mBirthDay.Year, mBirthDay.Error, (int)(GUIBirthdayInputValidator.InputTypeId.Birthday)));
                mValidators.Add (mBirthDay.InputValidator);
                mBirthDay.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont, Game.Resources.CreateAccountDialogTextFieldErrorFont);
            }


            if (Game.Model.Config.ShowNewAccountPersonalId)
            {
                mForm.AddChild (mPersonalId = new GUICheckField (Game, string.Empty));
                mPersonalId.SetInputValidator (new GUIFieldInputValidator (Game, mPersonalId.Field, mPersonalId.Error, (int)(GUIFieldInputValidator.InputTypeId.PersonalId)));
                mValidators.Add (mPersonalId.InputValidator);
                mPersonalId.Field.EmptyText = "idNumber";
                mPersonalId.Field.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont);
                mPersonalId.Error.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldErrorFont);
            }

            mForm.AddChild (mPassword = GUICheckField.CreateCheckPassword (Game, string.Empty));
            mPassword.SetInputValidator (new GUIFieldInputValidator (Game, mPassword.Field, mPassword.Error, (int)(GUIFieldInputValidator.InputTypeId.Password)));
            mValidators.Add (mPassword.InputValidator);
            mPassword.Field.EmptyText = "password";
            mPassword.Field.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont);
            mPassword.Error.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldErrorFont);

			mPassword.Field.SetCaretColor (Color.white);

			// Keeps the repeat-password validator's accepted value in step with this field on
			// every edit.
			mPassword.Field.TextChanged += PasswordChanged;


			mForm.AddChild (mPasswordRepeat = GUICheckField.CreateCheckPassword (Game, string.Empty));
            mPasswordRepeat.SetInputValidator (new GUIFieldInputValidator (Game, mPasswordRepeat.Field, mPasswordRepeat.Error, (int)(GUIFieldInputValidator.InputTypeId.PasswordRepeat)));
            mValidators.Add (mPasswordRepeat.InputValidator);
            mPasswordRepeat.Field.EmptyText = "repeatPasswordMessage";
            mPasswordRepeat.Field.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont);
            mPasswordRepeat.Error.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldErrorFont);

			mPasswordRepeat.Field.SetCaretColor (Color.white);


			// The combo validators get their lists of accepted values later, in HandleTermsLoaded.
			mCountry = new GUICheckCombo (Game, string.Empty);
            mValidators.Add (mCountry.InputValidator);
            mCountry.Field.InnerItem.Selected.EmptyText = "country";
            mCountry.Field.InnerItem.Selected.ToogleLabel (false);
            mCountry.Field.AutoList = true;

            mCountry.Field.InnerItem.Selected.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont);
            mCountry.Error.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldErrorFont);


            mCurrency = new GUICheckCombo (Game, string.Empty);
            mValidators.Add (mCurrency.InputValidator);
            mCurrency.Field.InnerItem.Selected.EmptyText = "currency";
            mCurrency.Field.InnerItem.Selected.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont);
            mCurrency.Error.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldErrorFont);
            mCurrency.Field.InnerItem.Selected.ToogleLabel (false);

            var countryRow = AddAligned (mCountry, mCurrency);


            mForm.AddChild (mPhone = new GUIPhoneLayout (Game, string.Empty));
            mValidators.Add (mPhone.InputValidator);
            mPhone.Number.EmptyText = "phoneNumberPlaceholder";
            mPhone.CountryPrefix.EmptyText = "phonePrefixPlaceholder";
            mPhone.Prefix.EmptyText = "phoneAreaPlaceholder";
            mPhone.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont, Game.Resources.CreateAccountDialogTextFieldErrorFont);

            // The gender selector has no validator; SubmitClick maps its selection to a string
            // itself.
            if (Game.Model.Config.ShowNewAccountGender)
            {
                mForm.AddChild (mGeneder = new GUIGenderSelectLayout (Game));
            }


            // Terms acceptance is checked directly in SubmitClick rather than through mValidators.
            if (Game.Model.Config.ShowAcceptTerms)
            {
                mForm.AddChild (mTerms = new GUIAcceptTermsLayout (Game, string.Empty));
                mTerms.SetFontInfo (Game.Resources.CreateAccountDialogAcceptTermsFont, Game.Resources.CreateAccountDialogTextFieldErrorFont);

            }


            mForm.AddChild (mCaptcha = new GUICaptchaContainer (Game, string.Empty));


            // The captcha validator checks the captcha input box inside the container.
            mCaptcha.SetInputValidator (new GUIFieldInputValidator (Game, mCaptcha.CaptchaInput, mCaptcha.Error, (int)(GUIFieldInputValidator.InputTypeId.Captcha)));
            mValidators.Add (mCaptcha.InputValidator);
            mCaptcha.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont, Game.Resources.CreateAccountDialogTextFieldErrorFont);


            AddChild (mForm);

            mForm.AddChild (mSubmit = new GUISubmitLayout (Game, string.Empty, "approve"));
            mSubmit.Submit.SetFontInfo (Game.Resources.CreateAccountDialogTextFieldFont);

            // Picking a country fills the phone country prefix through CountrySelected.
            mCountry.Field.ItemSelected += CountrySelected;
            mSubmit.Submit.OnClick += SubmitClick;
            mSubCaption.OnClick += subCaptionClick;



            // One counter numbers the rows in order and optional fields take a number only when
            // present; e.g. with birthday and personal id both off, the name row gets 0, email 1
            // and password 2.
            int tabIndex = 0;
            nameRow.TabIndex = tabIndex++;

            mEmail.TabIndex = tabIndex++;

            if (Game.Model.Config.ShowNewAccountBirthday)
            {
                mBirthDay.TabIndex = tabIndex++;
            }

            if (Game.Model.Config.ShowNewAccountPersonalId)
            {
                mPersonalId.TabIndex = tabIndex++;
            }

            mPassword.TabIndex = tabIndex++;

            mPasswordRepeat.TabIndex = tabIndex++;

            countryRow.TabIndex = tabIndex++;

            mPhone.TabIndex = tabIndex++;

            if (Game.Model.Config.ShowNewAccountGender)
            {
                mGeneder.TabIndex = tabIndex++;
            }

            mCaptcha.TabIndex = tabIndex++;

            mSubmit.TabIndex = tabIndex++;

            IsTabEndPoint = true;
            mDefaultEnter = mSubmit.Submit;



        }

		/// <summary>
		/// Replaces the repeat field's accepted values with a single entry holding the current
		/// password, then applies its validator at once so the repeat field is re-checked whenever
		/// the password is typed.
		/// </summary>
		private void PasswordChanged (object sender, EventArgs e)
		{
			mPasswordRepeat.InputValidator.SetValids (new List <INameString> () { new ValidationSingleName (mPassword.Field.Text) });
			mPasswordRepeat.InputValidator.Apply ();

		}


        /// <summary>
        /// Called after a request is built and before it is sent, so old errors disappear while the
        /// reply is pending. Personal id and captcha errors are not cleared here; birthday and
        /// terms only when their flags are on.
        /// </summary>
        private void ClearErrors ()
        {
            mFirstName.ClearError ();
            mLastName.ClearError ();
            mEmail.ClearError ();
            mPassword.ClearError ();
            mPasswordRepeat.ClearError ();
            mCountry.ClearError ();
            mCurrency.ClearError ();
            mPhone.ClearError ();
            if (Game.Model.Config.ShowNewAccountBirthday)
            {
                mBirthDay.ClearError ();
            }

            if (Game.Model.Config.ShowAcceptTerms)
            {
                mTerms.Clear ();

            }
        }

        /// <summary>
        /// Stops at the first failing validator; an empty list counts as valid.
        /// </summary>
        private bool IsFormValid ()
        {
            foreach (var item in mValidators)
            {
                if (item.IsValid () == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies every validator, so all invalid fields show their errors at once rather than
        /// only the first one IsFormValid meets.
        /// </summary>
        private void ExposeErrors ()
        {
            foreach (var item in mValidators)
            {
                item.Apply ();
            }
        }

        private void subCaptionClick ()
        {
            if (Login != null)
            {
                Login();
            }
        }

        /// <summary>
        /// Order matters: the terms check comes first and only shows a notification, then all
        /// errors are exposed, then validity decides. The birthday age check runs after the
        /// validators and can still stop the submit. Only after every check passes is mRequest
        /// replaced, the loading state shown and the request sent.
        /// </summary>
        public void SubmitClick ()
        {
            if (Game.Model.Config.ShowAcceptTerms && (mTerms.AccpetTermsCheckBox.IsToggled == false))
            {
                Game.Model.ShowNotification ("error", "AcceptTermsError");
                return;
            }
            ExposeErrors ();

            if (IsFormValid () == false)
            {
                return;
            }

            // Falls back to "en" when the connection reports no language.
            string language = Game.Model.Connection.CurrentLanguage;
            if (language == null)
            {
                language = "en";
            }

            int countryCode = Game.Model.Config.ForcedCountryCode;

            string countryCodeString = string.Empty;

            string gender = null;
            string idNumber = null;
            if (Game.Model.Config.ShowNewAccountPersonalId)
            {
                idNumber = mPersonalId.Field.Text;
            }

            // A GetStatusForSubmit result of 0 gives "male" and 1 gives "female"; any other value
            // leaves gender null.
            if (Game.Model.Config.ShowNewAccountGender)
            {
                var genderIndex = mGeneder.GetStatusForSubmit();
                if (genderIndex == 0)
                {
                    gender = "male";
                }
                else if (genderIndex == 1)
                {
                    gender = "female";

                }
            }
            // A negative ForcedCountryCode means none is forced, so the selected combo item's id
            // is used, and an empty string is sent when nothing is selected or the id has no
            // value. E.g. a forced code of 5 sends "5" whatever the combo shows.
            if (countryCode >= 0)
            {
                countryCodeString = countryCode.ToString();
            }
            else
            {
                var countryData = mCountry.Field.SelectedTag as AppPlatformCountryObject;
                if (countryData != null)
                {
                    if (countryData.id.HasValue)
                    {
                        countryCodeString = countryData.id.Value.ToString();
                    }
                }
            }

            // A null ForceCurrency means the user's combo choice is sent, or an empty string if
            // nothing is selected or its key is null.
            string currency = Game.Model.Config.ForceCurrency;    
            if (currency == null)
            {

                currency = string.Empty;
                var currencyData = mCurrency.Field.SelectedTag as AppPlatformCurrencyObject;
                if (currencyData != null)
                {
                    if (currencyData.Key != null)
                    {
                        currency = currencyData.Key;
                    }
                }
                
            }
            string birtday_day = null;
            string birthday_month = null;
            string birthday_year = null;
            // A missing birthday and an under-age one both set the same "birthdayAgeLimit" error
            // and stop the submit. E.g. a birthday 6000 days before the connection's current time
            // gives TotalDays 6000 < 6570, so nothing is sent.
            if (Game.Model.Config.ShowNewAccountBirthday)
            {
                var birthday = mBirthDay.GetBirthDay();
                if (birthday.HasValue)
                {
                    birtday_day = birthday.Value.Day.ToString();
                    birthday_month = birthday.Value.Month.ToString();
                    birthday_year = birthday.Value.Year.ToString();

                    if ((Game.Model.Connection.Time.Now - birthday.Value).TotalDays < DAYS_IN_MINIMUM_CREATE_ACCOUNT_AGE)
                    {
                        mBirthDay.SetError("birthdayAgeLimit");
                        return;
                    }

                }
                else
                {
                    mBirthDay.SetError("birthdayAgeLimit");
                    return;
                }
            }

            // Arguments are positional; the two empty strings and the true flag are fixed values,
            // and the forced extra fields from config are passed as they are.
            mRequest = new AppCreateAccountRequestData (mFirstName.Field.Text, mLastName.Field.Text, idNumber, mEmail.Field.Text, mPassword.Field.Text, mPasswordRepeat.Field.Text, mCaptcha.CaptchaInput.Text
                , mPhone.CountryPrefix.Text, mPhone.Prefix.Text, mPhone.Number.Text, countryCodeString, currency, string.Empty, string.Empty, true, language, birtday_day, birthday_month, birthday_year, gender, Game.Model.Config.ForcedExtraFields);
            mSubmit.ToogleLoading (true);
            ClearErrors ();
            // CreateDone is handed the request object when the call completes.
            Game.Model.UserModel.CreateAccount (mRequest, CreateDone);
        }

        /// <summary>
        /// Reads the first element of a server error entry as a string; null input yields an empty
        /// string, and any failure of the index or cast is logged and also yields an empty string.
        /// </summary>
        private string StringFromJsonData (LitJson.JsonData data)
        {
            if (data == null)
            {
                return string.Empty;
            }
            try
            {
                return (string)data [0];
            }
            catch (Exception e)
            {
                GameLogger.ErrorLog (e.ToString ());
            }

            return string.Empty;

        }

        /// <summary>
        /// Replies whose request is not the current mRequest are dropped, so a resubmit supersedes
        /// earlier ones. On error, the general message is shown as a notification only when there
        /// are no per-field errors; field errors are placed under their fields.
        /// </summary>
        private void CreateDone (AppCreateAccountRequestData request)
        {
            if (request != mRequest)
            {
                return;
            }
            mSubmit.ToogleLoading (false);
            if (request.HasError == false)
            {
                ClearAll ();
            }
            else
            {
                if (request.Message != null && request.Message.Length > 0)
                {
                    if (request.Errors == null || request.Errors.Count == 0)
                    {
                        Game.Model.ShowNotification ("error", request.Message);
                    }
                        
                }

                if (request.Errors != null && request.Errors.Count > 0)
                {
                    FillErrors (request.Errors);
                }
            }
        }

        /// <summary>
        /// Sets the widget's error from the server entry under postKey, used as a resource key, or
        /// clears the error when the key is absent, so fields without server errors lose stale
        /// ones.
        /// </summary>
        private void DoError <T> (GUICheckWidget<T> widget, string postKey, IDictionary<string, LitJson.JsonData> dic) where  T : GUIComponent
        {
            LitJson.JsonData e;
            if (dic.TryGetValue (postKey, out e))
            {
                var str = StringFromJsonData (e);

                widget.Error.SetResourceText (str);
            }
            else
            {
                widget.ClearError ();
            }
        }

        /// <summary>
        /// Errors must be a JSON object mapping field keys to entries; anything else is ignored.
        /// Keys are looked up exactly as written here, so they must match what the server sends,
        /// e.g. "FirstName" but "password".
        /// </summary>
        private void FillErrors (LitJson.JsonData errors)
        {
            if (errors == null || errors.IsObject == false)
            {
                return;
            }
            var dic = errors.AsDictionary ();

            DoError (mFirstName, "FirstName", dic);
            DoError (mLastName, "LastName", dic);
            DoError (mPassword, "password", dic);
            DoError (mPasswordRepeat, "repeatPassword", dic);
            DoError (mEmail, "email", dic);
            DoError (mCountry, "Country", dic);
            DoError (mCurrency, "currency", dic);
            // The personal id field exists only when its config flag is on, hence the null check.
            if (mPersonalId != null)
            {
                DoError (mPersonalId, "personalId", dic);
            }




            // Captcha, phone and birthday have their own SetError and ClearError, so they are
            // handled here rather than through DoError.
            LitJson.JsonData e;
            if (dic.TryGetValue ("captcha", out e))
            {
                var str = StringFromJsonData (e);
                mCaptcha.SetError (str);
            }
            else
            {
                mCaptcha.ClearError ();
            }


            if (dic.TryGetValue ("Phone", out e))
            {
                var str = StringFromJsonData (e);
                mPhone.SetError (str);
            }
            else
            {
                mPhone.ClearError ();
            }

            if (dic.TryGetValue ("birthday", out e))
            {
                var str = StringFromJsonData (e);
                mBirthDay.SetError (str);
            }
            else if (mBirthDay != null)
            {
                mBirthDay.ClearError ();
            }

        }

        /// <summary>
        /// Prepares the form for being shown again: fresh captcha, loading off, both password
        /// fields and the terms box reset, while other entered values stay.
        /// </summary>
        public void Start ()
        {
            mCaptcha.RetriveCaptcha ();
            mSubmit.ToogleLoading (false);
            mPassword.Field.Text = string.Empty;
            mPasswordRepeat.Field.Text = string.Empty;
            if (Game.Model.Config.ShowAcceptTerms)
            {
                mTerms.AccpetTermsCheckBox.Toogle (false);

            }
        }

        /// <summary>
        /// Linear search of the country items for the one whose tag id equals countryCode; a match
        /// is selected and sets the phone country prefix, otherwise the selection is cleared. The
        /// prefix is parsed as an integer, so "044" becomes "44" and a non-numeric prefix becomes
        /// "0".
        /// </summary>
        private void SelectCountry (int countryCode)
        {
            var count = mCountry.Field.Items.Count;
            for (int i = 0; i < count; i++)
            {
                var item = mCountry.Field.Items.GetItem (i);
                if (item != null)
                {
                    var obj = item.Tag as AppPlatformCountryObject;
                    if (obj != null)
                    {
                        if (obj.id == countryCode)
                        {
                            mCountry.Field.SelectedIndex = i;
                            int prefix = 0;
                            if (int.TryParse (obj.prefix, out prefix))
                            {
                                mPhone.CountryPrefix.Text = prefix.ToString ();
                            }
                            else
                            {
                                mPhone.CountryPrefix.Text = "0";
                            }

                            return;
                        }
                    }
                }
            }
            mCountry.Field.SelectedIndex = -1;
        }

        /// <summary>
        /// Resets the fields to their starting state and reapplies forced country and currency: a
        /// forced value is shown and its combo disabled, otherwise the combo is re-enabled. Runs
        /// after terms load, after a successful create and after a platform login.
        /// </summary>
        public void ClearAll ()
        {

            mCaptcha.RetriveCaptcha ();
            mFirstName.Field.Text = string.Empty;
            mLastName.Field.Text = string.Empty;
            mEmail.Field.Text = string.Empty;
            mPassword.Field.Text = string.Empty;
            mPasswordRepeat.Field.Text = string.Empty;
			mCountry.Field.SelectedIndex = -1 ;
            mCountry.Field.InnerItem.Selected.Text = string.Empty;

            int forceCountryCode = Game.Model.Config.ForcedCountryCode;
            if (forceCountryCode >= 0)
            {
                SelectCountry (forceCountryCode);
                mCountry.Field.InnerItem.Enabled = false;
                mCountry.Field.InnerItem.Selected.ToogleLabel (true);
            }
            else
            {
                mCountry.Field.InnerItem.Enabled = true;
                mCountry.Field.InnerItem.Selected.ToogleLabel (false);

            }


            mCurrency.Field.SelectedIndex = -1;
            mCurrency.Field.InnerItem.Selected.Text = string.Empty;

            var forceCurrencyCode = Game.Model.Config.ForceCurrency; 

            if (forceCurrencyCode != null)
            {
                mCurrency.Field.InnerItem.Enabled = false;
                mCurrency.Field.InnerItem.Selected.Text = forceCurrencyCode;
                mCurrency.Field.InnerItem.Selected.ToogleLabel (true);
            }
            else
            {
                mCurrency.Field.InnerItem.Enabled = true;
                mCurrency.Field.InnerItem.Selected.ToogleLabel (false);
            }

            if (Game.Model.Config.ShowAcceptTerms)
            {
                mTerms.AccpetTermsCheckBox.Toogle (false);
            }

            mPhone.Clear ();
            if (Game.Model.Config.ShowNewAccountBirthday)
            {
                mBirthDay.Clear ();
            }
            mCaptcha.ClearError ();
        }


        /// <summary>
        /// Same prefix rule as SelectCountry; items without country data are ignored.
        /// </summary>
        private void CountrySelected (object sender, GameItemSelectedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }
            var data = e.Item.Tag as AppPlatformCountryObject;
            if (data == null)
            {
                return;
            }
            int prefix = 0;
            if (int.TryParse (data.prefix, out prefix))
            {
                mPhone.CountryPrefix.Text = prefix.ToString ();
            }
            else
            {
                mPhone.CountryPrefix.Text = "0";
            }
        }

        void handlePlatformLoggedIn (object sender, PlatformLoggedInEventArgs e)
        {
            ClearAll();
        }

        /// <summary>
        /// Must be called before the connection initializes, or CreateForm never runs.
        /// </summary>
        public void Initialize ()
        {
            Game.Model.Connection.OnInitialized += Initilize;
            Game.Model.Connection.OnLoggedIn += handlePlatformLoggedIn;
        }

        /// <summary>
        /// RefreshData runs before CreateForm builds the fields.
        /// </summary>
        void Initilize (object sender, EventArgs e)
        {
            RefreshData ();
            CreateForm ();
        }
     
        /// <summary>
        /// Rebuilds the combo items and their validators' accepted values from the connection's
        /// lists, skipping any list that is null, then resets the form so forced selections are
        /// applied to the new items.
        /// </summary>
        void HandleTermsLoaded ()
        {
            // Populate country options after loading
            var countries = Game.Model.Connection.Countries;
            if (countries != null)
            {
                var countryItems = ListItemCreator.FromStringNameables (Game, countries.Cast <INameString> (), Game.Resources.CreateAccountComboFontWhite);
                mCountry.Field.Items.SetItems (countryItems, true);
                mCountry.InputValidator.SetValids (countries.Cast <INameString> ());
            }

            // Populate currencies options after loading.
            var currencies = Game.Model.Connection.Currencies;
            if (currencies != null)
            {
                var currencyItems = ListItemCreator.FromStringNameables (Game, currencies.Cast <INameString> (), Game.Resources.CreateAccountComboFontWhite);
                mCurrency.Field.Items.SetItems (currencyItems, true);
                mCurrency.InputValidator.SetValids (currencies.Cast <INameString> ());
            }

            ClearAll();
        }

     
    }
}
