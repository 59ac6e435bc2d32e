/*
 * Builds a birth-date picker from three comboboxes (day, month, year) separated by two slash
 * images, with an error label beside them. Picking a year or a month stores the value and rebuilds
 * the day list so it holds as many days as that month has, keeping the chosen day when it still
 * fits. The choices live in three integer fields that use -1 for "not chosen". GetBirthDay returns
 * a date only once all three are set, and Clear resets both those fields and the comboboxes. The
 * month entries are resource terms and are rebuilt whenever the application's terms load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace AssemblyCSharp
{
  public class GUIBirthdayField : GUILayoutPanel
  {
    /// <summary>
    /// Year, month (1–12) and day (from 1) as picked in the comboboxes; -1 means nothing is picked
    /// yet.
    /// </summary>
    private int mYear;
    private int mMonth;
    private int mDay;
    private string[] Months;
    private string[] Years;
    private string[] Days;
    /// <summary>
    /// Year at index 0 of the year list; the year at index i is mStartYear - i, which YearSelected
    /// relies on.
    /// </summary>
    private int mStartYear;
    public GUICombobox Day { get; private set; }
    public GUICombobox Month { get; private set; }
    public GUICombobox Year { get; private set; }
    public GUILabel Error;
    public GUIBirthdayInputValidator InputValidator;
    private GUIImage mSep1;
    private GUIImage mSep2;

    public GUIBirthdayField(PrivotiaApplicationBase app, string name)
      : base(app, name, AppLayoutNames.Unity_Field_Birthday)
    {
      this.mYear = -1;
      this.mMonth = -1;
      this.mDay = -1;
      this.DefaultMatcher = (IGameLayoutScreenMatcher) new GameStretchMatcher();
      this.AddChild((GUIComponent) (this.Day = GUICombobox.CreateOpenAccount(app, AppLayoutNames.Unity_Input_Day)));
      this.Day.InnerItem.Selected.ToogleLabel(false);
      this.Month = GUICombobox.CreateOpenAccount(app, AppLayoutNames.Unity_Input_Month);
      this.Month.InnerItem.Selected.ToogleLabel(false);
      this.Year = GUICombobox.CreateOpenAccount(app, AppLayoutNames.Unity_Input_Year);
      this.Year.InnerItem.Selected.ToogleLabel(false);
      this.Day.InnerItem.Selected.Alignment = TextAnchor.MiddleLeft;
      this.Month.InnerItem.Selected.Alignment = TextAnchor.MiddleLeft;
      this.Year.InnerItem.Selected.Alignment = TextAnchor.MiddleLeft;
      // These strings appear while nothing is selected and are set as term names, the same way the
      // month entries are.
      this.Day.InnerItem.Selected.EmptyText = "BirthDayDay";
      this.Month.InnerItem.Selected.EmptyText = "BirthDayMonth";
      this.Year.InnerItem.Selected.EmptyText = "BirthDayYear";
      this.AddChild((GUIComponent) new GUIImage(app, AppLayoutNames.Unity_Image_Sep1, app.Resources.SpriteSheetCommon.Unity_Image_Slash.Name));
      this.AddChild((GUIComponent) new GUIImage(app, AppLayoutNames.Unity_Image_Sep2, app.Resources.SpriteSheetCommon.Unity_Image_Slash.Name));
      this.AddChild((GUIComponent) (this.Error = new GUILabel(app, AppLayoutNames.Unity_Label_Error, string.Empty, app.Resources.GuiAlignedComponentErrorFont)));
      this.Error.Alignment = TextAnchor.MiddleLeft;
      // Index 0 is January, so a selected index i becomes month i + 1 in MonthSelected.
      this.Months = new string[12]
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
      // 120 years counting down from the current year: with current year Y, index 0 is Y and index
      // 119 is Y - 119.
      this.Years = new string[120];
      int year = DateTime.Now.Year;
      this.mStartYear = year;
      for (int index = 0; index < this.Years.Length; ++index)
        this.Years[index] = (year - index).ToString();
      this.Month.Items.SetItems(ListItemCreator.FromStrings(app, (IEnumerable<string>) this.Months, this.Game.Resources.CreateAccountComboFontWhite), false);
      this.Year.Items.SetItems(ListItemCreator.FromStrings(app, (IEnumerable<string>) this.Years, this.Game.Resources.CreateAccountComboFontWhite), false);
      this.AddChild((GUIComponent) this.Month);
      this.AddChild((GUIComponent) this.Year);
      this.Month.Items.EnterDrag = true;
      this.Month.ItemSelected += new EventHandler<GameItemSelectedEventArgs>(this.MonthSelected);
      this.Year.ItemSelected += new EventHandler<GameItemSelectedEventArgs>(this.YearSelected);
      this.Day.ItemSelected += new EventHandler<GameItemSelectedEventArgs>(this.DaySelected);
      // No year or month is picked yet, so the day list starts with 31 entries.
      this.ValidateDay();
      // Keyboard tab order runs year, month, day.
      this.Year.TabIndex = 0;
      this.Month.TabIndex = 1;
      this.Day.TabIndex = 2;
      // When terms reload, only the month list is rebuilt; years and days are plain numbers.
      this.Game.TermsLoaded += new Action(this.HandleTermsLoaded);
    }

    private void HandleTermsLoaded()
    {
      this.Month.Items.SetItems(ListItemCreator.FromStrings(this.Game, (IEnumerable<string>) this.Months, this.Game.Resources.CreateAccountComboFontWhite), false);
    }

    /// <summary>
    /// Only a GUIBirthdayInputValidator is kept; any other validator, or null, is ignored and the
    /// previous one stays.
    /// </summary>
    public void SetInputValidator(IInputValidator inputValidator)
    {
      if (!(inputValidator is GUIBirthdayInputValidator))
        return;
      this.InputValidator = inputValidator as GUIBirthdayInputValidator;
    }

    public void SetFontInfo(GameFontInfo info, GameFontInfo errorFont)
    {
      this.Day.InnerItem.Selected.SetFontInfo(info);
      this.Month.InnerItem.Selected.SetFontInfo(info);
      this.Year.InnerItem.Selected.SetFontInfo(info);
      this.Error.SetFontInfo(errorFont);
    }

    private void ValidateDay()
    {
      // The list stays at 31 days until both year and month are known, because February's length
      // depends on the year: month 2 gives 29 in a leap year and 28 otherwise.
      int days = 31;
      if (this.mYear > 0 && this.mMonth > 0)
        days = DateTime.DaysInMonth(this.mYear, this.mMonth);
      this.Days = new string[days];
      // The old selection is read as a 1-based day before SetItems replaces the list, so it can be
      // restored afterwards.
      int selectedDay = -1;
      if (this.Day.SelectedIndex >= 0)
        selectedDay = this.Day.SelectedIndex + 1;
      for (int index = 1; index <= this.Days.Length; ++index)
        this.Days[index - 1] = index.ToString();
      this.Day.Items.SetItems(ListItemCreator.FromStrings(this.Game, (IEnumerable<string>) this.Days, this.Game.Resources.CreateAccountComboFontWhite), true);
      // A day past the new month's end is cleared, both index and shown text. For example, day 31
      // followed by a switch to April (30 days) clears the day; day 15 is selected again at index
      // 14.
      if (selectedDay > days)
      {
        this.Day.SelectedIndex = -1;
        this.Day.InnerItem.SelectedText = string.Empty;
      }
      else if (selectedDay == -1)
        this.Day.SelectedIndex = -1;
      else
        this.Day.SelectedIndex = selectedDay - 1;
    }

    /// <summary>
    /// Item index 0 is day 1.
    /// </summary>
    private void DaySelected(object sender, GameItemSelectedEventArgs e)
    {
      if (e.Index == -1)
        this.mDay = -1;
      else
        this.mDay = e.Index + 1;
    }

    /// <summary>
    /// The index is turned back into a year: index 5 gives mStartYear - 5. The day list is then
    /// rebuilt, because the year decides February's length.
    /// </summary>
    private void YearSelected(object sender, GameItemSelectedEventArgs e)
    {
      if (e.Index < 0)
        this.mYear = -1;
      else
        this.mYear = this.mStartYear - e.Index;
      this.ValidateDay();
    }

    /// <summary>
    /// Index 1 gives month 2; the day list is rebuilt for the new month length.
    /// </summary>
    private void MonthSelected(object sender, GameItemSelectedEventArgs e)
    {
      if (e.Index < 0)
        this.mMonth = -1;
      else
        this.mMonth = e.Index + 1;
      this.ValidateDay();
    }

    /// <summary>
    /// SetError takes a term name resolved through resources, while ClearError writes empty raw
    /// text.
    /// </summary>
    public void SetError(string term)
    {
      this.Error.SetResourceText(term);
    }

    public void ClearError()
    {
      this.Error.Text = string.Empty;
    }

    /// <summary>
    /// Clears the stored values and each combobox's index and shown text. ValidateDay is not
    /// called, so the day list keeps its current length.
    /// </summary>
    public void Clear()
    {
      this.mMonth = -1;
      this.mYear = -1;
      this.mDay = -1;
      this.Month.SelectedIndex = -1;
      this.Month.InnerItem.SelectedText = string.Empty;
      this.Year.SelectedIndex = -1;
      this.Year.InnerItem.SelectedText = string.Empty;
      this.Day.SelectedIndex = -1;
      this.Day.InnerItem.SelectedText = string.Empty;
    }

    /// <summary>
    /// Returns null if any part is unpicked. Otherwise the DateTime constructor builds the date and
    /// throws ArgumentOutOfRangeException for an impossible combination.
    /// </summary>
    public DateTime? GetBirthDay()
    {
      if (this.mMonth < 0 || this.mYear < 0 || this.mDay < 0)
        return new DateTime?();
      return new DateTime?(new DateTime(this.mYear, this.mMonth, this.mDay));
    }
  }
}
