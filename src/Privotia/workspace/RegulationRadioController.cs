/*
 * Keeps a group of regulation radio items so that a click leaves only the clicked one checked.
 * Items register through AddRadioItem, which hooks their radio clicks. A click checks the clicked
 * item, unchecks the rest and raises RadioSelected, and GetSelectedIndex reads the result back as
 * a list position.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp {
    public class RegulationRadioController {
        private GUICheckLabel mCaption;

        private PrivotiaApplicationBase mApp;

        private List<GUIRegulationRadioItem> mRadioList;

        public event Action RadioSelected;

        public string QuestionName { get; private set;}

        private int mListIndex;

        private Dictionary<string, string> mAnswers;

        public RegulationRadioController(PrivotiaApplicationBase app, string questionName) {
            this.mApp = app;
            this.mRadioList = new List<GUIRegulationRadioItem>();
            this.QuestionName = questionName;
        }

        public void SetCaption(GUICheckLabel checkLabel) {
            this.mCaption = checkLabel;
        }

        /// <summary>
        /// Items without a radio are stored but never react to clicks.
        /// </summary>
        public void AddRadioItem(GUIRegulationRadioItem item) {
            this.mRadioList.Add(item);
            if (item.Radio != null) {
                item.Radio.OnClickWithArgs += HandleOnClickWithArgs;
            }
        }

        /// <summary>
        /// The Id of the clicked radio is used as its position in the list, so each radio Id must
        /// match the order in which its item was added.
        /// </summary>
        private void HandleOnClickWithArgs(System.Object sender, System.EventArgs e) {
            this.RadioSelectByIndex(((GUIRadioButton)sender).Id);
            if(this.RadioSelected != null) {
                RadioSelected();
            }
        }

        /// <summary>
        /// Returns the position of the first checked item, or -1 when none is checked.
        /// </summary>
        public int GetSelectedIndex() {
            for (int i = 0; i < this.mRadioList.Count; i++) {
                if(this.mRadioList[i].Radio.IsChecked()) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Unchecks every other item before checking the chosen one. A negative index leaves all
        /// items unchecked.
        /// </summary>
        private void RadioSelectByIndex(int index) {
            for (int i = 0; i < this.mRadioList.Count; i++) {
                if(i != index) {
                    this.mRadioList[i].SetCheck(false);
                }
            }
            if (index >= 0) {
            this.mRadioList[index].SetCheck(true);
            }
        }
    }
}
