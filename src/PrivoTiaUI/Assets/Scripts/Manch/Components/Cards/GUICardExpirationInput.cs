/*
 * Builds a card expiration input from two combo boxes, with a caption and an error label that is a
 * child only while an error is shown. The month list holds twelve resource keys and the year list
 * twenty years starting from the current year. Both lists are rebuilt when terms load. Server
 * errors swap in an error layout, and selections are read back as a one-based month and the year
 * item's Tag.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

namespace AssemblyCSharp
{
    public class GUICardExpirationInput : GUILayoutPanel, IErrorClearable
    {
        public GUICardExpirationInput(PrivotiaApplicationBase app, string name)
            : base(app, name, AppLayoutNames.Unity_Container_Input_Expiration)
        {
            Months = new string[] 
            {
                "DepositNewCardExpirationJanuary",
                "DepositNewCardExpirationFebruary",
                "DepositNewCardExpirationMarch",
                "DepositNewCardExpirationApril",
                "DepositNewCardExpirationMay",
                "DepositNewCardExpirationJune",
                "DepositNewCardExpirationJuly",
                "DepositNewCardExpirationAugust",
                "DepositNewCardExpirationSeptember",
                "DepositNewCardExpirationOctober",
                "DepositNewCardExpirationNovember",
                "DepositNewCardExpirationDecember"
            };

            Month = GUICombobox.CreateDefaultWhite(app, AppLayoutNames.Unity_Input_field);
            Year = GUICombobox.CreateDefaultWhite(app, AppLayoutNames.Unity_Input_field_2);

            Month.InnerItem.Selected.ToogleLabel(false);
            Month.AutoList = true;

            Year.InnerItem.Selected.ToogleLabel(false);
            Year.AutoList = true;

            // The start year is read once from the local clock, so a start year Y gives entries Y
            // through Y+19 for the life of the panel.
            Years = new string[20];
            int startyear, i;

            DateTime time = DateTime.Now;
            startyear = time.Year;

            for (i = 0; i < Years.Length; ++i)
            {
                Years[i] = (startyear + i).ToString();
            }
            
            Month.Items.SetItems(ListItemCreator.FromStrings(
                app, Months, app.Resources.CardExpirationComboFont), false);
            Year.Items.SetItems(ListItemCreator.FromStrings(
                app, Years, app.Resources.CardExpirationComboFont), false);

            Month.Items.EnterDrag = true;

            AddChild(Month);
            AddChild(Year);

            AddChild(Caption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption,
                string.Empty, app.Resources.ExpirationInputCaptionFont));

            // Error is created here but attached only by MakeError and detached by MakeNormal.
            Error = new GUILabel(app, AppLayoutNames.Unity_Field_Input_Row_Error, string.Empty,
                app.Resources.CardExpirationInputErrorFont);

            Error.Alignment = TextAnchor.MiddleLeft;

            Caption.SetResourceText("expiration");
            Caption.Alignment = TextAnchor.MiddleLeft;

            Game.TermsLoaded += HandleTermsLoaded;
        }

        public GUICombobox Month { get; private set; }
        public GUICombobox Year { get; private set; }
        public GUILabel Caption { get; private set; }
        public GUILabel Error { get; private set; }

        public GUICardExpirationInputValidator InputValidator { get; private set; }

        public void SetFontInfo(GameFontInfo labelFont, GameFontInfo inputFont, GameFontInfo errorFont)
        {
            Month.InnerItem.Selected.SetFontInfo(inputFont);
            Year.InnerItem.Selected.SetFontInfo(inputFont);
            Caption.SetFontInfo(labelFont);
            Error.SetFontInfo(errorFont);
        }

        public void Clear()
        {
            ClearError();
            Month.SelectedIndex = -1;
            Year.SelectedIndex = -1;

        }

        private string[] Months;
        private string[] Years;

        public void SetInputValidator(GUICardExpirationInputValidator validator)
        {
            InputValidator = validator;
        }

        public void ClearError()
        {
            Error.Text = string.Empty;
        }

        /// <summary>
        /// Rebuilds both lists from the same arrays with the current resources. Years is not
        /// recomputed, so the range stays the one fixed at construction.
        /// </summary>
        void HandleTermsLoaded()
        {
            Month.Items.SetItems(ListItemCreator.FromStrings(
                Game, Months, Game.Resources.CardExpirationComboFont), false);
            Year.Items.SetItems(ListItemCreator.FromStrings(
                Game, Years, Game.Resources.CardExpirationComboFont), false);
        }

        /// <summary>
        /// ExpMonth takes precedence over ExpYear, so at most one message is shown. The value is
        /// cast straight to a string and used as a resource key, unlike the form's data[0].
        /// </summary>
        public void FillError(IDictionary<string, JsonData> errors)
        {
            JsonData data;

            if (errors.TryGetValue("ExpMonth", out data))
            {
                MakeError((string)data);
            }
            else if (errors.TryGetValue("ExpYear", out data))
            {
                MakeError((string)data);
            }
            else
            {
                MakeNormal();
                return;
            }
        }

        /// <summary>
        /// The layout changes to the error variant before the error label is attached and given its
        /// text.
        /// </summary>
        private void MakeError(string term)
        {
            ChangeLayout(AppLayoutNames.Unity_Container_Input_Expiration_error);
            AddChild(Error);

            Error.SetResourceText(term);
        }

        private void MakeNormal()
        {
            RemoveChild(Error);
            ChangeLayout(AppLayoutNames.Unity_Container_Input_Expiration);
        }

        /// <summary>
        /// Converts the zero-based index into a month number: index 0 gives 1, and no selection
        /// (-1) gives 0.
        /// </summary>
        public int GetExpirationMonth()
        {
            return Month.SelectedIndex + 1;
        }

        /// <summary>
        /// Returns null when no year is selected, otherwise the selected item's Tag cast to string.
        /// </summary>
        public string GetExpirationYear()
        {
            if (Year.SelectedItem == null)
                return null;

            return (string)Year.SelectedItem.Tag;
        }
    }
}
