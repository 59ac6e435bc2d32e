/*
 * Builds a card-entry and deposit form: card type, number with CVV, expiration, name, country with
 * optional state, city, address, postal code, phone, optional ID and amount. Each field is a
 * labelled input whose validator is collected into one list. Every text change or combo selection
 * re-runs a presence check that enables or disables the approve button. Clicking the button clears
 * shown errors, builds a request from the raw field values and passes it to the account model with
 * a callback. The callback ignores stale replies, then shows notifications, maps the server's
 * per-field errors onto the inputs, or clears the form on success. Connection events fill the
 * card-type and country lists on initialization and show or hide the ID field on login; once
 * Initialize has run, they also clear the form on login and logout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using UnityEngine;

using LitJson;

namespace AssemblyCSharp
{
    public class GUIAddNewCard : GUIBackgroundLayoutPanel, IPopupContainer, IScrollListHeight, IMVCItem, IScrollListCollapseable
    {
        /// <summary>
        /// BuildForm runs before the OnLoggedIn subscription, so mId already exists when
        /// HandleOnLoggedIn first touches it.
        /// </summary>
        public GUIAddNewCard(PrivotiaApplicationBase app, string name)
            : base(app, name, AppLayoutNames.Unity_Container_Add_NewCard, app.Resources.SpriteSheetCommon.Unity_Image_FieldBG.Name, true, true)
        {
            BuildForm();
            Game.Model.Connection.OnLoggedIn += HandleOnLoggedIn;
        }

        #region GUIComponents

        private GUILabel mCaption;

        private GUIListPanel mFields;

        // CreditCard
        private GUIImage mCCV;

        private GUIFormInputErrorCombo mCardType;
        private GUICreditCardInput mCardNumber;
        private GUICardExpirationInput mExpiration;

        // Name
        private GUIFormInputErrorField mFirstName;
        private GUIFormInputErrorField mLastName;

        // Country State
        private GUIFormInputErrorCombo mCountry;
        private GUIFormInputErrorCombo mState;

        // City Address
        private GUIFormInputErrorField mCity;

        private GUIFormInputErrorField mAddress;

        // Zip Postal Code
        private GUIFormInputErrorField mZipCode;

        // Phone ID
        private GUIFormInputErrorField mPhone;

        private GUIFormInputErrorField mId;
        private GUIFormInputErrorField mAmount;

        /// <summary>
        /// Holds one validator per field, appended in BuildForm in field order; IsFormValid and
        /// ExposeErrors both walk this list.
        /// </summary>
        private List<IInputValidator> mValidators;

        /// <summary>
        /// The approve button. Its Payment part is enabled only while IsFormFull holds, and its
        /// loading state is on from submission until addDone or CollapseStart.
        /// </summary>
        public GUIPaymentButton Deposite { get; private set; }

        private GUILabel mAllFields;

        /// <summary>
        /// captionFont reaches only the title label and buttonFont only the approve button. The
        /// card number block takes separate label and input fonts for its number and CVV parts,
        /// while the other fields take the label, input and error fonts together.
        /// </summary>
        public void SetFontInfo(GameFontInfo captionFont, GameFontInfo inputFont, GameFontInfo labelFont, GameFontInfo errorFont, GameFontInfo buttonFont)
        {
            mCaption.SetFontInfo(captionFont);
            mCardNumber.CardNumber.SetFontInfo(labelFont);
            mCardNumber.CardNumberInput.SetFontInfo(inputFont);
            mCardNumber.CVV.SetFontInfo(labelFont);
            mCardNumber.CVVInput.SetFontInfo(inputFont);

            mExpiration.SetFontInfo(labelFont, inputFont, errorFont);
            mCardType.SetFontInfo(labelFont, inputFont, errorFont);
            mFirstName.SetFontInfo(labelFont, inputFont, errorFont);
            mLastName.SetFontInfo(labelFont, inputFont, errorFont);
            mCountry.SetFontInfo(labelFont, inputFont, errorFont);
            mState.SetFontInfo(labelFont, inputFont, errorFont);
            mCity.SetFontInfo(labelFont, inputFont, errorFont);
            mAddress.SetFontInfo(labelFont, inputFont, errorFont);
            mZipCode.SetFontInfo(labelFont, inputFont, errorFont);
            mPhone.SetFontInfo(labelFont, inputFont, errorFont);
            mId.SetFontInfo(labelFont, inputFont, errorFont);
            mAmount.SetFontInfo(labelFont, inputFont, errorFont);

            Deposite.Payment.SetFontInfo(buttonFont);
        }

        /// <summary>
        /// Shared handler for every field's TextChanged or ItemSelected event, so the button
        /// follows each edit. BuildForm also calls it once with null arguments to set the starting
        /// state.
        /// </summary>
        private void InputChanged(object sender, EventArgs e)
        {
            Deposite.Payment.SetEnabled(IsFormFull());
        }

        /// <summary>
        /// Checks presence only, not validity: text must be non-empty after trimming, and combos
        /// need a SelectedIndex other than -1. For example, a first name of "  " trims to length 0
        /// and makes the form not full. The ID is required only when ShowNewAccountPersonalId is
        /// set. mState is not among the checks.
        /// </summary>
        private bool IsFormFull()
        {
            return mCardNumber.CardNumberInput.Text.Trim().Length > 0 &&
                mCardNumber.CVVInput.Text.Trim().Length > 0 &&
                mExpiration.Month.SelectedIndex != -1 &&
                mExpiration.Year.SelectedIndex != -1 &&
               
                mCardType.DataInput.SelectedIndex != -1 &&
                mFirstName.DataInput.Text.Trim().Length > 0 &&
                mLastName.DataInput.Text.Trim().Length > 0 &&
                mCountry.DataInput.SelectedIndex != -1 &&
                
                mCity.DataInput.Text.Trim().Length > 0 &&
                mAddress.DataInput.Text.Trim().Length > 0 &&
                mZipCode.DataInput.Text.Trim().Length > 0 &&
                mPhone.DataInput.Text.Trim().Length > 0 &&
                (!Game.Config.ShowNewAccountPersonalId || mId.DataInput.Text.Trim().Length > 0) && // hidden or not full
                
                mAmount.DataInput.Text.Trim().Length > 0;
        }

        #endregion GUIComponents

        // CollapseObject

        public float CollapseStart(bool open)
        {
            // Stops the button's loading indicator on any collapse or expand and reports a
            // duration of 0.
            Deposite.SetLoading(false);
            return 0;
        }

        public void CollapseEnd(bool open)
        {
        }

        /// <summary>
        /// Returns false at the first failing validator whose holder is null or visible. A failing
        /// validator whose holder is hidden is skipped; mId is the only field given a holder here.
        /// </summary>
        private bool IsFormValid()
        {
            foreach (IInputValidator vr in mValidators)
            {
                if (!vr.IsValid())
                    if (vr.GetHolder() == null || vr.GetHolder().Visible)
                        return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike IsFormValid, this does not stop early: Apply runs on every validator.
        /// </summary>
        private void ExposeErrors()
        {
            foreach (IInputValidator vr in mValidators)
            {
                vr.Apply();
            }
        }

        public object CollapseData { get; set; }

        /// <summary>
        /// Combos are reset to no selection and their drop-downs are closed. Text fields leave
        /// error mode before being emptied, so no error text outlives the cleared value.
        /// </summary>
        public void Clear()
        {
            mCardType.DataInput.SelectedIndex = -1;
            mCardType.DataInput.CloseDropDown();

            mCardNumber.Clear();
            mExpiration.Clear();

            mFirstName.EnterNormalMode();
            mFirstName.DataInput.Text = string.Empty;
            mLastName.EnterNormalMode();
            mLastName.DataInput.Text = string.Empty;

            mCountry.DataInput.SelectedIndex = -1;
            mCountry.DataInput.CloseDropDown();

            mState.DataInput.SelectedIndex = -1;
            mState.DataInput.CloseDropDown();

            mCity.EnterNormalMode();
            mCity.DataInput.Text = string.Empty;
            mAddress.EnterNormalMode();
            mAddress.DataInput.Text = string.Empty;

            mZipCode.EnterNormalMode();
            mZipCode.DataInput.Text = string.Empty;

            mPhone.EnterNormalMode();
            mPhone.DataInput.Text = string.Empty;

            mId.EnterNormalMode();
            mId.DataInput.Text = string.Empty;

            mAmount.EnterNormalMode();
            mAmount.DataInput.Text = string.Empty;
        }

        /// <summary>
        /// Card-type items carry their settings key as a string Tag, set in initialized. It returns
        /// -1 when nothing is selected, the tag is null, or the key is not an integer. For example,
        /// Tag "7" gives 7, and a non-numeric tag gives -1.
        /// </summary>
        private int GetSelectedCard()
        {
            if (mCardType.DataInput.SelectedItem == null)
                return -1;

            string card = (string)mCardType.DataInput.SelectedItem.Tag;

            if (card == null)
                return -1;

            int id = 0;

            if (!Int32.TryParse(card, out id))
                return -1;

            return id;
        }

        /// <summary>
        /// The form clears on logout and login only after this has been called. The constructor
        /// subscribes to OnLoggedIn only for the ID visibility handler.
        /// </summary>
        public void Initialize()
        {
            Game.Model.Connection.OnLoggedOut += OnLoggedOut;
            Game.Model.Connection.OnLoggedIn += OnLoggedIn;
        }
        private void OnLoggedOut(object sender, EventArgs e)
        {
            Clear();
        }

        private void OnLoggedIn(object sender, PlatformLoggedInEventArgs e)
        {
            Clear();
        }

        /// <summary>
        /// Returns the selected country's numeric id as text, for example id 42 gives "42". It
        /// returns null when nothing is selected, the tag is not a country object, or the id has no
        /// value. CountrySelected relies on that null to keep the state combo hidden.
        /// </summary>
        private string GetCountryCode()
        {
            if (mCountry.DataInput.SelectedItem == null)
                return null;

            AppPlatformCountryObject itm = mCountry.DataInput.SelectedItem.Tag as AppPlatformCountryObject;

            if (itm == null)
                return null;

            if (!itm.id.HasValue)
                return null;

            return itm.id.Value.ToString();
        }

        /// <summary>
        /// Returns an empty string rather than null when the state combo is hidden, has no
        /// selection, or holds a non-state tag. The request therefore always receives a non-null
        /// state.
        /// </summary>
        private string GetStateCode()
        {
            if (!mState.Visible)
                return string.Empty;

            if (mState.DataInput.SelectedIndex == -1)
                return string.Empty;

            var state = mState.DataInput.SelectedTag as AppPlatformStateItem;

            if (state == null)
                return string.Empty;

            return state.StateId.ToString();
        }

        /// <summary>
        /// The amount stays null unless Decimal.TryParse accepts the text with the current culture:
        /// "25.50" gives 25.50, while "" or "12x" give null. The card id is -1 without a valid
        /// type, and the month is 0 when none is selected. Text values are passed untrimmed, and
        /// the ID field is not part of the request.
        /// </summary>
        public AppAddCreditCardRequestData CreateRequest()
        {
            int cardId = GetSelectedCard();

            decimal? amount = null;
            decimal td;
            if (Decimal.TryParse(mAmount.DataInput.Text, out td))
                amount = td;
            
            var request = new AppAddCreditCardRequestData(
                cardId, mCardNumber.CardNumberInput.Text, mCardNumber.CVVInput.Text,
                mExpiration.GetExpirationMonth(), mExpiration.GetExpirationYear(), amount,
                GetCountryCode(),
                GetStateCode(),
                mFirstName.DataInput.Text, mLastName.DataInput.Text, mAddress.DataInput.Text,
                mCity.DataInput.Text, mZipCode.DataInput.Text, mPhone.DataInput.Text);
            return request;
        }

        /// <summary>
        /// Puts two components into one horizontal row that is appended to mFields. Inside the row,
        /// TabIndex 0 and 1 order the halves and -1 drops a half from tab navigation. The row's own
        /// tabIndex orders it among the rows. right must not be null, but left may be.
        /// </summary>
        public void AddAligned(GUIComponent left, GUIComponent right, int tabIndex,
            bool includeLeftInTabList, bool includeRightInTabList)
        {
            var bg = new GUIListPanel(Game, string.Empty);
            bg.Horizontal = true;

            if (left != null)
            {
                left.TabIndex = 0;
                right.TabIndex = 1;
            }
            else
            {
                right.TabIndex = 0;
            }

            // left is excluded only when it exists; with a null left, right already has index 0.
            if (!includeLeftInTabList)
                if (left != null)
                    left.TabIndex = -1;

            if (!includeRightInTabList)
                right.TabIndex = -1;

            if (left != null)
                bg.AddChild(left);

            bg.AddChild(right);
            
            bg.TabIndex = tabIndex;
            mFields.AddChild(bg);
        }

        /// <summary>
        /// Runs when the connection reports it is initialized. Card types come from
        /// settings.creditCards entries whose value is a non-null string; the key becomes the item
        /// Tag read by GetSelectedCard and the value becomes the label. Countries become nameable
        /// items whose tags GetCountryCode reads. Either list is left as it was when its source is
        /// null.
        /// </summary>
        public void initialized(object sender, EventArgs e)
        {
            RefreshData();

            // set cards

            var settings = Game.Model.Connection.Settings;

            if (settings != null && settings.creditCards != null)
            {
                var toConvert = from item in settings.creditCards.AsDictionary() 
                                where item.Value != null && item.Value.IsString
                                select item;

                var convert2 = from item in toConvert
                               select new KeyValuePair<object, string>(item.Key, (string)item.Value);

                mCardType.DataInput.Items.SetItems(
                    ListItemCreator.FromStrings(
                        Game,
                        convert2,
                        Game.Resources.AddNewCardComboFont
                        ), true);
            }

            // set countries

            IEnumerable<AppPlatformCountryObject> countries = Game.Model.Connection.Countries;

            if (countries != null)
            {
                mCountry.DataInput.Items.SetItems(
                    ListItemCreator.FromStringNameables(
                        Game,
                        from itm in countries select (INameString)itm,
                        Game.Resources.AddNewCardComboFont
                        ), true);
            }

        }

        /// <summary>
        /// The image is made visible before either animation so that the fade-in can be seen. Both
        /// directions use the same alpha animation and differ only in its boolean flag.
        /// </summary>
        private void ToogleCVVHelp(bool isOn)
        {
            mCCV.Visible = true;
            if (isOn)
                mCCV.StartAnimation(new GUIAlphaAnimation(new GUIClimaxInterpolator(1f), true));
            else
                mCCV.StartAnimation(new GUIAlphaAnimation(new GUIClimaxInterpolator(1f), false));
        }

        /// <summary>
        /// The validator list is created first because each field block appends to it. Each block
        /// creates the field, attaches a validator, sets its caption resource and hooks its change
        /// event to InputChanged. Rows are assembled only after every field exists.
        /// </summary>
        private void BuildForm()
        {
            mValidators = new List<IInputValidator>();

            mController = new GUIPopupController(Game);

            AddChild(mFields = new GUIListPanel(Game, AppLayoutNames.Unity_AddNewCard_Details));
            mFields.Proportional = true;

            // Card Type

            mCardType = new GUIFormInputErrorCombo(Game, string.Empty);
            mValidators.Add(mCardType.InputValidator);
            mCardType.Caption.SetResourceText("typeOfCreditCard");
            mCardType.DataInput.InnerItem.Selected.ToogleLabel(false);
            mCardType.DataInput.AutoList = true;
            mCardType.DataInput.ItemSelected += InputChanged;

            // Card Number Block

            mCardNumber = new GUICreditCardInput(Game, string.Empty);
            mCardNumber.SetInputValidator(new GUICreditCardInputValidator(Game, mCardNumber.CardNumberInput, mCardNumber.CVVInput, mCardNumber.Error, 0));
            mValidators.Add(mCardNumber.InputValidator);

            mCardNumber.ToogleCVVHelp += ToogleCVVHelp;
            mCardNumber.CardNumberInput.TextChanged += InputChanged;
            mCardNumber.CVVInput.TextChanged += InputChanged;

            // expiration

            mExpiration = new GUICardExpirationInput(Game, string.Empty);
            mExpiration.SetInputValidator(new GUICardExpirationInputValidator(Game, mExpiration.Year, mExpiration.Month, mExpiration.Error, 0));
            mValidators.Add(mExpiration.InputValidator);

            mExpiration.Month.ItemSelected += InputChanged;
            mExpiration.Year.ItemSelected += InputChanged;


            // Name Block

            mFirstName = new GUIFormInputErrorField(Game, string.Empty);
            mFirstName.SetInputValidator(new GUIFieldInputValidator(Game, mFirstName.DataInput, mFirstName.Error, 1));
            mValidators.Add(mFirstName.InputValidator);
            mFirstName.Caption.SetResourceText("firstName");
            mFirstName.DataInput.TextChanged += InputChanged;

            mLastName = new GUIFormInputErrorField(Game, string.Empty);
            mLastName.SetInputValidator(new GUIFieldInputValidator(Game, mLastName.DataInput, mLastName.Error, 2));
            mValidators.Add(mLastName.InputValidator);
            mLastName.Caption.SetResourceText("lastName");
            mLastName.DataInput.TextChanged += InputChanged;

            // Country State Block

            mCountry = new GUIFormInputErrorCombo(Game, string.Empty);
            mValidators.Add(mCountry.InputValidator);
            mCountry.Caption.SetResourceText("country");
            mCountry.DataInput.InnerItem.Selected.ToogleLabel(false);
            mCountry.DataInput.InnerItem.Selected.SetCaretColor(Color.black);
            mCountry.DataInput.AutoList = true;
            // CountrySelected is subscribed before InputChanged, so the state list is refreshed
            // before the button state is recomputed.
            mCountry.DataInput.ItemSelected += CountrySelected;
            mCountry.DataInput.ItemSelected += InputChanged;

            // mState has no ItemSelected hook to InputChanged, which matches IsFormFull not
            // checking it.
            mState = new GUIFormInputErrorCombo(Game, string.Empty);
            mValidators.Add(mState.InputValidator);
            mState.Caption.SetResourceText("DepositNewCardUnitedStates");
            mState.DataInput.InnerItem.Selected.ToogleLabel(false);
            mState.DataInput.InnerItem.Selected.SetCaretColor(Color.black);
            mState.DataInput.AutoList = true;

            // City Address Block

            mCity = new GUIFormInputErrorField(Game, string.Empty);
            mCity.SetInputValidator(new GUIFieldInputValidator(Game, mCity.DataInput, mCity.Error, 15));
            mValidators.Add(mCity.InputValidator);
            mCity.Caption.SetResourceText("city");
            mCity.DataInput.TextChanged += InputChanged;

            mAddress = new GUIFormInputErrorField(Game, string.Empty);
            mAddress.SetInputValidator(new GUIFieldInputValidator(Game, mAddress.DataInput, mAddress.Error, 16));
            mValidators.Add(mAddress.InputValidator);
            mAddress.Caption.SetResourceText("address");
            mAddress.DataInput.TextChanged += InputChanged;

            // Zip Code Block

            mZipCode = new GUIFormInputErrorField(Game, string.Empty);
            mZipCode.SetInputValidator(new GUIFieldInputValidator(Game, mZipCode.DataInput, mZipCode.Error, 17));
            mValidators.Add(mZipCode.InputValidator);
            mZipCode.DataInput.Numeric = true;
            mZipCode.Caption.SetResourceText("postalCode");
            mZipCode.DataInput.TextChanged += InputChanged;

            // Phone ID Block
            mPhone = new GUIFormInputErrorField(Game, string.Empty);
            mPhone.SetInputValidator(new GUIFieldInputValidator(Game, mPhone.DataInput, mPhone.Error, 5));
            mValidators.Add(mPhone.InputValidator);
            mPhone.Caption.SetResourceText("phoneNumberTitle");
            mPhone.DataInput.TextChanged += InputChanged;

            mId = new GUIFormInputErrorField(Game, string.Empty);
            mId.SetInputValidator(new GUIFieldInputValidator(Game, mId.DataInput, mId.Error, 6));
            mValidators.Add(mId.InputValidator);
            mId.Caption.SetResourceText("idNumber");
            mId.DataInput.TextChanged += InputChanged;
            // Giving mId a holder lets IsFormValid skip its failing validator while the ID field
            // is hidden.
            mId.InputValidator.SetHolder(mId);

            // Amount Block

            mAmount = new GUIFormInputErrorField(Game, string.Empty);
            mAmount.SetInputValidator(new GUIFieldInputValidator(Game, mAmount.DataInput, mAmount.Error, 10));
            mValidators.Add(mAmount.InputValidator);
            mAmount.Caption.SetResourceText("depositAmount");
            mAmount.DataInput.Numeric = true;
            mAmount.DataInput.TextChanged += InputChanged;

            mAllFields = new GUILabel(Game, string.Empty, string.Empty, Game.Resources.AddNewCardFont);
            mAllFields.SetResourceText("pleaseFillAllTheFields");

            // An invisible placeholder fills the right half of the card-type row so that row keeps
            // the two-column layout. The false argument below also keeps it out of tab navigation.
            var toDispose = new GUIFormInputErrorField(Game, string.Empty);
            toDispose.Visible = false;

            // Rows receive tab indexes 0, 2, 3, 4, 5 and 6. The card number and expiration blocks
            // are added directly, with no tab index set here.
            AddAligned(mCardType, toDispose, 0, true, false);
            mFields.AddChild(mCardNumber);
            mFields.AddChild(mExpiration);
            AddAligned(mFirstName, mLastName, 2, true, true);
            AddAligned(mCountry, mState, 3, true, true);
            AddAligned(mCity, mAddress, 4, true, true);
            AddAligned(mZipCode, mPhone, 5, true, true);
            AddAligned(mId, mAmount, 6, true, true);
            AddChild(mCCV = new GUIImage(
                Game,
                AppLayoutNames.Unity_Image_CVV,
                Game.Resources.SpriteSheetCommon.Unity_Image_CVV.Name
            ));
            mCCV.Visible = false;

            AddChild(mCaption = new GUILabel(Game, AppLayoutNames.Unity_Layout_Caption, string.Empty,
                Game.Resources.DepositeCaptionFont));
            mCaption.Alignment = TextAnchor.MiddleLeft;
            mCaption.SetResourceText("addNewCreditCard");

            Deposite = new GUIPaymentButton(Game, string.Empty);
            Deposite.Payment.HorizontalStretch = true;
            Deposite.Payment.SetTextResources(Game.Resources.AddNewCardSmallButtonFont, TextAnchor.MiddleCenter,
                "approve");
            Deposite.Payment.OnClick += addCardDeposite;
            AddChild(mController);

            mFields.AddChild(Deposite);

            Game.Model.Connection.OnInitialized += initialized;

            // Sets the button's starting enabled state before any edit event fires.
            InputChanged(this, null);

            IsTabEndPoint = true;
            mFields.TabIndex = 1;

        }


        /// <summary>
        /// Runs on every login, so the ID field's visibility follows the current
        /// ShowNewAccountPersonalId value. FillErrors and IsFormFull check the same flag.
        /// </summary>
        private void HandleOnLoggedIn(object sender, PlatformLoggedInEventArgs e)
        {
            if (Game.Config.ShowNewAccountPersonalId)
            {
                mId.Visible = true;
            }
            else
            {
                mId.Visible = false;
            }
        }

        /// <summary>
        /// Pairs a field with its row neighbour. When the server sent errors for postKey, the field
        /// shows the first message, and a neighbour not already in error enters error mode with
        /// empty text, so both halves of the row are in error. Otherwise the field goes back to
        /// normal unless its neighbour is in error and the dictionary is non-empty. Example: a City
        /// error with no Address error puts mCity in error with the message and mAddress in error
        /// with empty text. When Address is processed later, mCity is in error, so mAddress stays
        /// in error mode.
        /// </summary>
        public void FillFieldError<T>(GUIFormInputError<T> field, string postKey, 
            IDictionary<string, JsonData> dic, IErrorInput aligned) where T : GUIComponent
        {
            JsonData data;

            if (dic.TryGetValue(postKey, out data))
            {
                field.EnterErrorMode((string)data[0]);
                if (aligned!=null && !aligned.IsError)
                    aligned.EnterErrorMode(string.Empty);
                
            }
            else if(aligned == null || !aligned.IsError || dic.Count == 0)
                field.EnterNormalMode();
        }

        /// <summary>
        /// The call order matters: each field's reset depends on whether its neighbour was already
        /// put in error by an earlier call. An exception thrown while reading the errors is logged
        /// and dropped, and a layout pass is requested either way.
        /// </summary>
        public void FillErrors(JsonData errors)
        {
            try
            {
                IDictionary<string, JsonData> dic = errors.AsDictionary();

                FillFieldError(mCountry, "Country", dic, mState);
                FillFieldError(mState, "State", dic, mCountry);
                FillFieldError(mAmount, "amount", dic, null);
                FillFieldError(mCity, "City", dic, mAddress);
                FillFieldError(mZipCode, "postCode", dic, mPhone);
                FillFieldError(mAddress, "Address", dic, mCity);
                FillFieldError(mPhone, "Phone", dic, mZipCode);
                // ID errors are applied only while the ID field is configured to be shown.
                if (Game.Config.ShowNewAccountPersonalId)
                {
                    FillFieldError(mId, "id", dic, null);
                }
                FillFieldError(mFirstName, "FirstName", dic, mLastName);
                FillFieldError(mLastName, "LastName", dic, mFirstName);
                FillFieldError(mCardType, "cardType", dic, null);

                mCardNumber.FillError(dic);
                mExpiration.FillError(dic);
            }
            catch (Exception ex)
            {
                GameLogger.ErrorLog(ex.Message + " " + ex.StackTrace);
            }

            RequestLayout();
        }

        /// <summary>
        /// Each selection resets and hides the state combo first. It is shown again, with a fresh
        /// list, only when the country has an id and GetStates returns non-null for it; otherwise
        /// GetStateCode yields an empty string.
        /// </summary>
        private void CountrySelected(object sender, GameItemSelectedEventArgs e)
        {
            string country = GetCountryCode();

            mState.DataInput.SelectedIndex = -1;
            mState.Visible = false;

            if (country != null)
            {
                AppPlatformStateItem[] states = Game.Model.Connection.GetStates(country);

                if (states != null)
                {
                    mState.Visible = true;

                    mState.DataInput.Items.SetItems(
                    ListItemCreator.FromStringNameables(
                        Game,
                        from itm in states select (INameString)itm,
                        Game.Resources.AddNewCardComboFont
                        ), true);

                }
            }

        }

        protected override IPopupContainer FindPopupContainer(out GUIWindow window)
        {
            return base.FindPopupContainer(out window);
        }

        /// <summary>
        /// Created and added as a child in BuildForm. The Controller property below returns the
        /// main screen's controller instead of this one.
        /// </summary>
        private GUIPopupController mController;

        public GUIPopupController Controller
        {
            get { return ((PrivotiaApplication)Game).MainScreen.Controller; }
        }

        #region Request
        // Add new card request

        private AppAddCreditCardRequestData mAddRequest;

        /// <summary>
        /// With an empty error set, FillFieldError's dic.Count == 0 branch puts every paired field
        /// back to normal before the new request is built.
        /// </summary>
        private void addCardDeposite()
        {
            if (mAddRequest != null)
                return;

            FillErrors(new JsonData()); // clear errors

            mAddRequest = CreateRequest();

            Deposite.SetLoading(true);

            Game.Model.MyAccountModel.AddCreditRequest(mAddRequest, addDone);
        }

        /// <summary>
        /// A reply counts only if it is the pending request; clearing mAddRequest re-allows
        /// submission. A non-blank Message with HasError is shown as an error. An empty Errors
        /// collection shows Message as an error, and a non-empty one is mapped onto the fields.
        /// Without HasError, the form is cleared and Message is shown as "ok".
        /// </summary>
        private void addDone(AppAddCreditCardRequestData request)
        {
            if (request != mAddRequest)
                return;

            mAddRequest = null;

            Deposite.SetLoading(false);

            if (request.HasError && request.Message != null && request.Message.Trim().Length>0)
            {
                Game.Model.ShowNotification("error", request.Message);
            }

            if(request.Errors != null)
            {
                if (request.Errors.Count == 0)
                    Game.Model.ShowNotification("error", request.Message);
                else
                {
                    FillErrors(request.Errors);
                    RequestLayout();
                }
            }
            
            if (!request.HasError)
            {
                Clear();
                Game.Model.ShowNotification("ok", request.Message);
            }

        }

        #endregion

        /// <summary>
        /// Height comes from GameCommon using the panel's default size as a rectangle at the
        /// origin.
        /// </summary>
        public float GetHeight(float width)
        {
            return GameCommon.GetHeightProportionalStrech(width, new Rect(0, 0, DefaultSizeX, DefaultSizeY));
        }
    }
}
