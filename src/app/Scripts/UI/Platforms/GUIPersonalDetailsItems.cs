/*
 * Shows the personal-details form: first name, last name, email and phone fields, currency and
 * country combos, and a password line. RefreshData loads the combo lists from the connection and,
 * when not editing, fills the fields from the cached customer data. It runs when terms load and,
 * after Initialize, on language change and login. ToogleLock switches between viewing and editing
 * and honours per-field read-only settings. CreateUpdateRequest builds the update from the current
 * field values, and ShowErrors maps the server's error JSON onto the fields.
 */
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
    public class GUIPersonalDetailsItems : GUIListPanel, IMVCItem
    {
        public GUIPersonalDetailsItems(PrivotiaApplicationBase app, string name)
            : base(app, name)
        {
            AddChild(mFirstName = new GUIAlignedField(app, string.Empty, "firstName"));
            mFirstName.mLabel.SetFontInfo(app.Resources.PersonalDetailsLabelFont);
            mFirstName.InnerComponent.SetFontInfo(app.Resources.PersonalDetailsSecondaryFont);
            mFirstName.InnerComponent.SetCaretColor(UnityEngine.Color.black);
            AddChild(mLastName = new GUIAlignedField(app, string.Empty, "lastName"));
            mLastName.mLabel.SetFontInfo(app.Resources.PersonalDetailsLabelFont);
            mLastName.InnerComponent.SetFontInfo(app.Resources.PersonalDetailsSecondaryFont);
            mLastName.InnerComponent.SetCaretColor(UnityEngine.Color.black);
            AddChild(mCurrency = new GUIAlignedCombobox(app, string.Empty, "currency"));
            mCurrency.mLabel.SetFontInfo(app.Resources.PersonalDetailsLabelFont);
            mCurrency.InnerComponent.InnerItem.Selected.SetFontInfo(app.Resources.PersonalDetailsSecondaryFont);
            AddChild(mCountry = new GUIAlignedCombobox(app, string.Empty, "country"));
            mCountry.mLabel.SetFontInfo(app.Resources.PersonalDetailsLabelFont);
            mCountry.InnerComponent.InnerItem.Selected.SetFontInfo(app.Resources.PersonalDetailsSecondaryFont);
            AddChild(mEmail = new GUIAlignedField(app, string.Empty, "email"));
            mEmail.mLabel.SetFontInfo(app.Resources.PersonalDetailsLabelFont);
            mEmail.InnerComponent.SetFontInfo(app.Resources.PersonalDetailsSecondaryFont);
            mEmail.InnerComponent.SetCaretColor(UnityEngine.Color.black);
            AddChild(mPhone = new GUIAlignedField(app, string.Empty, "phoneNumberTitle"));
            mPhone.mLabel.SetFontInfo(app.Resources.PersonalDetailsLabelFont);
            mPhone.InnerComponent.SetFontInfo(app.Resources.PersonalDetailsTextFieldFont);
            mPhone.InnerComponent.SetCaretColor(UnityEngine.Color.black);
            AddChild(mPasswordLine = new GUIPasswordInputLine(app, string.Empty));
            mPasswordLine.SetFontInfo(app.Resources.PersonalDetailsLabelFont, app.Resources.PersonalDetailsChangePasswordLinkFont);
            // The form starts locked, which keeps mIsEditMode false so RefreshData fills it from
            // customer data.
            ToogleLock(true);
            mCountry.InnerComponent.AutoList = true;
            Game.TermsLoaded += HandleTermsLoaded;
        }

        void HandleTermsLoaded()
        {
            RefreshData();
        }

        private GUIAlignedField mFirstName;
        private GUIAlignedField mLastName;
        private GUIAlignedCombobox mCurrency;
        private GUIAlignedCombobox mCountry;
        private GUIAlignedField mEmail;
        private GUIAlignedField mPhone;
        private GUIPasswordInputLine mPasswordLine;
        /// <summary>
        /// True while unlocked; RefreshData then leaves the fields alone, so unsaved edits are not
        /// overwritten.
        /// </summary>
        private bool mIsEditMode;

        /// <summary>
        /// Show errors to update personal details
        /// </summary>
        public void ShowErrors(LitJson.JsonData errors)
        {
            // Keys are matched case-sensitively as listed ("email" is lower case while the others
            // are capitalised), and currency has no error entry.
            var dic = errors.AsDictionary();
            DoField("FirstName", mFirstName, dic);
            DoField("LastName", mLastName, dic);
            DoField("email", mEmail, dic);
            DoField("Phone", mPhone, dic);
            DoField("Country", mCountry, dic);
        }

        void DoField(string postKey, GUIAlignedCombobox field, IDictionary<string, LitJson.JsonData> dic)
        {
            LitJson.JsonData err;
            // A field with no entry gets an empty error, so each ShowErrors call also clears
            // messages left by the previous one; the combobox overload below works the same way.
            if (!dic.TryGetValue(postKey, out err))
            {
                field.SetError(string.Empty);
            }
            else
            {
                string errorString = err.ToString();
                field.SetError(errorString);
            }

        }
        void DoField(string postKey, GUIAlignedField field, IDictionary<string, LitJson.JsonData> dic)
        {
            LitJson.JsonData err;
            if (!dic.TryGetValue(postKey, out err))
            {
                field.SetError(string.Empty);
            }
            else
            {
                string errorString = err.ToString();
                field.SetError(errorString);
            }

        }

        /// <summary>
        /// Locks / unlocks components
        /// </summary>

        public void ToogleLock(bool locked)
        {
            mIsEditMode = !locked;
            // Names are shown as labels in both states, so they cannot be edited here.
            mFirstName.InnerComponent.ToogleLabel(true);
            mLastName.InnerComponent.ToogleLabel(true);
            // Email, phone, currency and country become editable only when unlocked and not marked
            // read-only in config; ToogleLock(false) with email read-only still shows email as a
            // label.
            mEmail.InnerComponent.ToogleLabel(locked || Game.Config.PersonalDetailsReadOnly("email"));
            mPhone.InnerComponent.ToogleLabel(locked || Game.Config.PersonalDetailsReadOnly("phone"));
            ToogleCombo(mCurrency, locked || Game.Config.PersonalDetailsReadOnly("currency"));
            ToogleCombo(mCountry, locked || Game.Config.PersonalDetailsReadOnly("country"));
        }


        public AppCustomerDetailsDataRequest CreateUpdateRequest()
        {
            // The country falls back to the stored customer country and is replaced by the
            // selected item's id as a string only when its tag is a country with an id; currency
            // is not part of the request.
            string country = string.Empty;
            AppPlatfromCustomerSpecificData spec = Game.Model.CustomerSpecificData;
            if (spec != null)
            {
                country = spec.Country;
            }

            if (mCountry.InnerComponent.SelectedItem != null)
            {
                AppPlatformCountryObject selectedCountry = mCountry.InnerComponent.SelectedItem.Tag as AppPlatformCountryObject;
                if (selectedCountry != null && selectedCountry.id.HasValue)
                {
                    country = selectedCountry.id.Value.ToString();
                }
            }



            return new AppCustomerDetailsDataRequest(
                mEmail.InnerComponent.Text,
                mFirstName.InnerComponent.Text,
                mLastName.InnerComponent.Text,
                country,
                mPhone.InnerComponent.Text
                );
        }

        void ToogleCombo(GUIAlignedCombobox combo, bool val)
        {
            // True means read-only: a left-aligned label with no background and a disabled item;
            // false restores a centred, enabled combo with its background.
            if (val)
            {
                combo.InnerComponent.InnerItem.Selected.Alignment = UnityEngine.TextAnchor.MiddleLeft;
                combo.InnerComponent.InnerItem.Selected.SetFontInfo(Game.Resources.PersonalDetailsComboBoxFont);
                combo.InnerComponent.InnerItem.Selected.ToogleLabel(true);
                combo.InnerComponent.InnerItem.mBackground.Visible = false;
                combo.InnerComponent.InnerItem.Enabled = false;
            }
            else
            {
                combo.InnerComponent.InnerItem.Selected.Alignment = UnityEngine.TextAnchor.MiddleCenter;
                combo.InnerComponent.InnerItem.Selected.SetFontInfo(Game.Resources.PersonalDetailsComboBoxFont);
                combo.InnerComponent.InnerItem.Selected.ToogleLabel(false);
                combo.InnerComponent.InnerItem.mBackground.Visible = true;
                combo.InnerComponent.InnerItem.Enabled = true;
            }
        }

        /// <summary>
        /// Fills fields from a customer data
        /// </summary>
        public void FillFromCustomerData(AppPlatformCustomerData data)
        {
            // The customer data must hold at least one customer, and only the first is used.
            AppPlatfromCustomerSpecificData first = data.data.customers[0];
            mFirstName.InnerComponent.Text = first.FirstName;
            mLastName.InnerComponent.Text = first.LastName;
            string country = string.Empty;
            if (first.Country != null)
            {
                int countryId = -1;
                // The stored country is a numeric id that is turned back into a display name, so
                // "12" selects whichever country has id 12; an unparsable id, a missing list or no
                // match leaves the name empty.
                if (int.TryParse(first.Country, out countryId))
                {
                    var countries = Game.Model.Connection.Countries;
                    if (countries != null)
                    {
                        foreach (var c in countries)
                        {
                            if (null != c && c.id.HasValue)
                            {
                                if (countryId == c.id.Value)
                                {
                                    country = c.name;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            mCountry.InnerComponent.SelectText(country, false);
            mCurrency.InnerComponent.SelectText(first.currency, false);
            mEmail.InnerComponent.Text = first.email;
            mPhone.InnerComponent.Text = first.Phone;
        }

        public override void RefreshData()
        {
            var countries = Game.Model.Connection.Countries;
            if (countries != null)
            {
                // Items are built from each entry's name string, so FillFromCustomerData can later
                // select by text.
                var count = from country in countries select (INameString)country;
                List<GUIComponent> components = ListItemCreator.FromStringNameables(Game, count, Game.Resources.PersonalDetailsComboBoxFont);
                mCountry.InnerComponent.Items.SetItems(components, true);
            }
            var curencies = Game.Model.Connection.Currencies;
            if (curencies != null)
            {
                var curen = from country in curencies select (INameString)country;
                // The currency list uses a different font from the country list.
                List<GUIComponent> components = ListItemCreator.FromStringNameables(Game, curen, Game.Resources.CreateAccountComboFontWhite);
                mCurrency.InnerComponent.Items.SetItems(components, true);
            }

            if (!mIsEditMode)
            {
                AppPlatformCustomerData data = Game.Model.CustomerData;
                if (data != null)
                {
                    FillFromCustomerData(data);
                }
            }
            // The password line is only ever hidden here, never shown again.
            if (Game.Model.Config.HideChangePassword)
            {
                mPasswordLine.Visible = false;
            }
        }

        /// <summary>
        /// Each call adds further handlers, so calling it twice doubles every refresh.
        /// </summary>
        public void Initialize()
        {
            Game.Model.LangaugeModel.LanguageSelected += obj => { RefreshData(); };
            Game.Model.UserModel.OnLoggedIn += (sender, e) => { RefreshData(); };
        }
    }
}
