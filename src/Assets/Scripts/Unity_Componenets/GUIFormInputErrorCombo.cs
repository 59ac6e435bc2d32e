namespace AssemblyCSharp
{
  public class GUIFormInputErrorCombo : GUIFormInputError<GUICombobox>
  {
    /// <summary>
    /// A form row whose input is a default white combobox, checked by a combobox validator that is
    /// handed the combobox and the row's error label.
    /// </summary>
    public GUIFormInputErrorCombo(PrivotiaApplicationBase app, string name)
      : base(app, name)
    {
      this.SetInputValidator((IInputValidator) new GUIComboboxValidator(app, this.DataInput, this.Error));
    }

    public override GUICombobox CreateInput()
    {
      return GUICombobox.CreateDefaultWhite(this.Game, AppLayoutNames.Unity_Input_field);
    }

    public void SetFontInfo(GameFontInfo captionFont, GameFontInfo inputFont, GameFontInfo errorFont)
    {
      this.Caption.SetFontInfo(captionFont);
      this.DataInput.InnerItem.Selected.SetFontInfo(inputFont);
      this.Error.SetFontInfo(errorFont);
      // The combobox's inner selected item also gets tab index 0.
      this.DataInput.InnerItem.Selected.TabIndex = 0;
    }
  }
}
