/*
 * Builds the second registration step as a scrolling form from the survey JSON in the account
 * data, then posts the answers to the platform. Start must run first: it clears the panel, reads
 * MyAccountData into mMyAccountDataObject and calls CreateForm, which needs that object.
 * CreateForm turns each survey entry into a title row, a text input or a set of radio items, and
 * records validators, radio controllers and answer keys in shared fields. SubmitClick reads those
 * fields back: text inputs are sent under their Tag, and each radio question is sent as the answer
 * key at its selected index. Initialize hooks connection events so the form is cleared on
 * initialization and on login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIRegulationRegistrationPhase2Dialog : GUILayoutPanel, IMVCItem
    {
        //Reffernces
        protected GUILabel mCaption;
        protected GUIScrollList mScrollList;
        /// <summary>
        /// Holds only validators for questions whose "required" flag is "1"; it is rebuilt on every
        /// CreateForm, so validators from an earlier build are dropped.
        /// </summary>
        protected List<IInputValidator> mValidators;
        /// <summary>
        /// Maps each radio or select question's inputName to answer position → answer key, so a
        /// selected index can be turned back into the key the server expects. Example: answers
        /// [{key:"k1"},{key:"k2"}] for question "q" give {"q": {0:"k1", 1:"k2"}}.
        /// </summary>
        protected Dictionary<string, Dictionary<int, string> > mUserAnswers;

        //Layout Components
        protected GUIImage mScrollBg;
        protected GUISubmitLayout mSubmit;
        protected GUILoadingAnimation mAnimation;
        protected AppMyAccountDataObject mMyAccountDataObject;
        /// <summary>
        /// The survey as a JSON object, keyed by entry; CreateForm walks it in reverse order.
        /// </summary>
        protected IDictionary<string, JsonData> mQuestionsDic;

        //Temporary
        protected List<RegulationRadioController> mRegulationRadioControllerList;

        public GUIRegulationRegistrationPhase2Dialog(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Open_Account_Popup)
        {

        }

        /// <summary>
        /// The OnLoggedIn handler is a lambda, so each call to Initialize adds one more handler
        /// that clears the form.
        /// </summary>
        public void Initialize()
        {
            Game.Model.Connection.OnInitialized += Initilize;
            Game.Model.Connection.OnLoggedIn += (sender, e) => {
                ClearAll();
            };
        }

        private void Initilize(object sender, EventArgs e)
        {
            this.RefreshData();
            ClearAll();

        }

        /// <summary>
        /// Walks from the last index down to 0 so that each removal does not shift the positions
        /// still to be visited; scroll items go first, then the panel's own children.
        /// </summary>
        public void ClearAll()
        {
            if (mScrollList != null)
            {
                for (int i = mScrollList.Count - 1; i >= 0; i--)
                {
                    mScrollList.RemoveAt(i, false);
                }
            }
            for (int i = this.Children.Count() - 1; i >= 0; i--)
            {
                this.RemoveChild(this.Children.ElementAt(i));
            }

        }

        /// <summary>
        /// Puts two components side by side in a dual-field layout, giving them tab order 0 and 1
        /// and the left and right slot names; the caller must add the returned panel itself.
        /// </summary>
        protected GUILayoutPanel AddAligned(GUIComponent left, GUIComponent right)
        {
            GUILayoutPanel aligner = new GUILayoutPanel(Game, AppLayoutNames.Unity_Field_Dual_popup_Layout);
            left.TabIndex = 0;
            right.TabIndex = 1;
            left.SetUniqeName(AppLayoutNames.Unity_Field_Dual_popup);
            right.SetUniqeName(AppLayoutNames.Unity_Field_Dual_popup2);
            aligner.AddChild(left);
            aligner.AddChild(right);
            return aligner;
        }

        protected void CreateForm()
        {
            mValidators = new List<IInputValidator>();

            // Caption
            AddChild(mCaption = new GUILabel(Game, AppLayoutNames.Unity_Label_Caption, string.Empty, Game.Resources.CreateAccountDialogCaptionFont));
            mCaption.Alignment = TextAnchor.MiddleLeft;
            mCaption.SetResourceText("Step2");

            // Scroll List
            AddChild(mScrollBg = new GUIImage(Game, AppLayoutNames.Unity_List_Fields, Game.Resources.SpriteSheetCommon.Unity_Image_OpenAccount_Field.Name));
            mScrollBg.HorizontalStretch = true;
            mScrollBg.VerticalStretch = true;
            mScrollList = new GUIScrollList(Game, AppLayoutNames.Unity_List_Fields);
            AddChild(mScrollList);

            mRegulationRadioControllerList = new List<RegulationRadioController>();
            mUserAnswers = new Dictionary<string, Dictionary<int, string> >();

            // The as-cast yields null if phase2Survey is not a JSON object, and the foreach below
            // would then throw; the survey must be a dictionary here.
            mQuestionsDic = mMyAccountDataObject.phase2Survey as IDictionary<string, JsonData>;

            int tabIndex = 0;
            // A blank label at the top of the list spaces the first question away from the
            // caption.
            GUICheckLabel temp = new GUICheckLabel(Game, string.Empty);
            temp.Field.Text = " ";
            mScrollList.AddItem(temp, false);

            // Entries are shown in the reverse of the dictionary's enumeration order.
            foreach (var item in mQuestionsDic.Reverse())
            {
                var item_value = item.Value.AsDictionary() as IDictionary<string, JsonData>;

                if(item_value["inputType"].ToString() == "title")
                {
                    var title = new GUICheckLabel(Game, string.Empty);
                    title.Field.Alignment = TextAnchor.UpperLeft;
                    title.Field.SetResourceText(item_value["inputName"].ToString());
                    mScrollList.AddItem(title, false);
                }
                else if(item_value["inputType"].ToString() == "input")
                {
                    GUICheckLabel mInputLabel = new GUICheckLabel(Game, string.Empty);
                    mInputLabel.Tag = item_value["inputName"].ToString();
                    mInputLabel.Field.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
                    mInputLabel.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);
                    mInputLabel.Field.SetResourceText(item_value["inputName"].ToString());
                    mInputLabel.Field.Alignment = TextAnchor.UpperLeft;
                    mScrollList.AddItem(mInputLabel, false);

                    GUICheckField mInput = new GUICheckField(Game, string.Empty);

                    // Only the string "1" makes a text field mandatory; any other value adds no
                    // validator, so the field may be left empty.
                    if (item_value["required"].ToString() == "1")
                    {
                        mInput.SetInputValidator(new GUIFieldInputValidator(Game, mInput.Field, mInput.Error, 1));
                        mValidators.Add(mInput.InputValidator);
                    }

                    mInput.Tag = item_value["inputName"].ToString();
                    mInput.Field.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
                    mInput.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);
                    // Tab order counts only text inputs, so radio questions and titles do not use
                    // up tab positions.
                    mInput.Field.TabIndex = tabIndex++;
                    mScrollList.AddItem(mInput, false);
                }
                else if( item_value["inputType"].ToString() == "radio"
                        || item_value["inputType"].ToString() == "select")
                {
                    GUICheckLabel mRadioList = new GUICheckLabel(Game, string.Empty);
                    mRadioList.Tag = item_value["inputName"].ToString();
                    mRadioList.Field.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
                    mRadioList.Error.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldErrorFont);
                    // The caption text comes from the resource key "dyn_q_" plus the question id,
                    // not from inputName.
                    mRadioList.Field.SetResourceText("dyn_q_" + item_value["id"].ToString());
                    mRadioList.Field.Alignment=TextAnchor.UpperLeft;
                    mRadioList.Field.WordWrap = true;
                    mScrollList.AddItem(mRadioList, false);

                    // Radio button seperator
                    RegulationRadioController mRadioController = new RegulationRadioController(Game, item_value["inputName"].ToString());
                    mRadioController.SetCaption(mRadioList);
                    // Each threshold passed adds one empty radio row (index -1) as vertical
                    // padding for a long caption. Example: a 85-character caption passes the 40
                    // and 70 checks and gets two padding rows; 120 characters get three.
                    if(mRadioList.Field.Text.Length > 40)
                    {
                        mScrollList.AddItem(new GUIRegulationRadioItem(Game, AppLayoutNames.Unity_Checkbox_Regulation, string.Empty, -1), false);
                    }
                    if(mRadioList.Field.Text.Length > 70)
                    {
                        mScrollList.AddItem(new GUIRegulationRadioItem(Game, AppLayoutNames.Unity_Checkbox_Regulation, string.Empty, -1), false);
                    }
                    if(mRadioList.Field.Text.Length > 100)
                    {
                        mScrollList.AddItem(new GUIRegulationRadioItem(Game, AppLayoutNames.Unity_Checkbox_Regulation, string.Empty, -1), false);
                    }

                    // Dictionary.Add throws if two radio or select entries share an inputName.
                    mUserAnswers.Add(item_value["inputName"].ToString(), new Dictionary<int,string>());
                    int answerCount = 0;

                    var mAnswerList = new Dictionary<string, JsonData>();
                    // Each answer's key is stored twice: with its text in mAnswerList for building
                    // the items, and by position in mUserAnswers for decoding the selection later.
                    // A repeated key within one question makes mAnswerList.Add throw.
                    foreach (var ans in item_value["answers"].Cast<JsonData>() as IEnumerable<JsonData>)
                    {
                        var ans_values = ans.AsDictionary() as IDictionary<string, JsonData>;
                        mAnswerList.Add(ans_values["key"].ToString(), ans_values["answer"].ToString());
                        mUserAnswers[item_value["inputName"].ToString()].Add(answerCount, ans_values["key"].ToString());
                        answerCount++;
                    }

                    // SubmitClick decodes the selected index through mUserAnswers, so the items
                    // here are expected to come out in the same order as answerCount above.
                    List<GUIRegulationRadioItem> mItemList = ListItemCreator.RadioFromStrings(Game, mMyAccountDataObject.GetStringsKeys(mAnswerList));
                    foreach (GUIRegulationRadioItem mItem in mItemList)
                    {
                        mRadioController.AddRadioItem(mItem);
                        mScrollList.AddItem(mItem, false);
                    }

                    if (item_value["required"].ToString() == "1")
                    {
                        // A required radio question is checked through its controller's selection,
                        // and its errors are shown on the question label.
                        mRadioList.SetInputValidator(new GUIRadioValidator(Game, mRadioController, mRadioList.Error));
                        mRadioList.InputValidator.SetValids(mMyAccountDataObject.GetStrings(mAnswerList));
                        mValidators.Add(mRadioList.InputValidator);
                    }
                    mRegulationRadioControllerList.Add(mRadioController);
                }
                // Every survey entry, whatever its type, is followed by a blank spacer row.
                GUICheckLabel spaceBefore = new GUICheckLabel(Game, string.Empty);
                spaceBefore.Field.Text = " ";
                mScrollList.AddItem(spaceBefore, false);
            }

            //Submit Button
            mScrollList.AddItem(mSubmit = new GUISubmitLayout(Game, string.Empty, "Continue"), false);
            mSubmit.Submit.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
            mSubmit.Submit.OnClick += SubmitClick;

            // Pressing Enter in the form triggers the Continue button.
            IsTabEndPoint = true;
            mDefaultEnter = mSubmit.Submit;
        }

        /// <summary>
        /// Stops at the first validator that fails; it only reports and does not show errors.
        /// </summary>
        private bool IsFormValid()
        {
            foreach(IInputValidator inputValidator in mValidators)
                if(inputValidator.IsValid() == false)
                    return false;
            return true;
        }

        /// <summary>
        /// Calls Apply on every validator, so all invalid fields show their errors at once rather
        /// than only the first.
        /// </summary>
        private void ExposeErrors()
        {
            foreach(IInputValidator inputValidator in mValidators)
                inputValidator.Apply();
        }

        /// <summary>
        /// Hides the base Start. The order matters: the form must be cleared before rebuilding, and
        /// the account data must be read before CreateForm uses it.
        /// </summary>
        public new void Start()
        {
            ClearAll();

            mMyAccountDataObject = Game.Model.Connection.MyAccountData;

            CreateForm();
            mSubmit.ToogleLoading(false);
        }

        protected void SubmitClick()
        {
            //Validate all fields
            ExposeErrors();
            // ExposeErrors runs before the check so the user sees every error even though
            // submission stops here.
            if(IsFormValid() == false)
                return;

            string url = string.Format("{0}/PlatformAjax/getJsonFile/RunJsonMethod/OpenAccount/regulationCysecPhase2?lang={1}", (Game as PrivotiaApplication).BaseUrl, Game.Model.LangaugeModel.CurrentLanguage);
            HttpEnabledConnection.PlatformRequest request = new HttpEnabledConnection.PlatformRequest(url, false, false);
            // Titles, question labels and spacers are GUICheckLabel and are skipped; each text
            // input sends its current text under its inputName, even when it is empty.
            foreach(GUIComponent item in mScrollList)
            {
                if(item is GUICheckField)
                {
                    request.AddField(item.Tag.ToString(), (item as GUICheckField).Field.Text);
                }
            }
            
            foreach(RegulationRadioController mRadio in mRegulationRadioControllerList)
            {
                string answerNumber = string.Empty; 
                // A negative index means nothing is selected, and the question is then sent with
                // an empty value.
                if(mRadio.GetSelectedIndex() >= 0)
                {
                    answerNumber = mUserAnswers[mRadio.QuestionName][mRadio.GetSelectedIndex()];
                }
                request.AddField(mRadio.QuestionName, answerNumber);
            }

            request.AddField("submitInput", "true");

            // Submission turns on the loading state here; nothing in this method turns it off
            // again.
            mSubmit.ToogleLoading(true);
            Game.Model.Connection.RegulationPhase(request);
        }
    }
}
