/*
 * A form row whose input is a text field with a black caret, left alignment, a regular background
 * and a highlighted background used for errors. The field validator gets an integer type, which is
 * -1 when the two-argument constructor is used.
 */
using UnityEngine;
namespace AssemblyCSharp
{
  public class GUIFormInputErrorField : GUIFormInputError<GUIField>
  {
    public GUIFormInputErrorField(PrivotiaApplicationBase app, string name, int type)
      : base(app, name)
    {
      // DataInput and Error are already set by the base constructor when this line runs.
      this.SetInputValidator((IInputValidator) new GUIFieldInputValidator(app, this.DataInput, this.Error, type));
    }

    public GUIFormInputErrorField(PrivotiaApplicationBase app, string name)
      : this(app, name, -1)
    {
    }

    public override GUIField CreateInput()
    {
      GUIField field = new GUIField(this.Game, AppLayoutNames.Unity_Input_field, this.Game.Resources.FormInputErrorFieldFont);
      field.SetCaretColor(Color.black);
      field.Alignment = TextAnchor.MiddleLeft;
      field.BackgroundDrawableName = this.Game.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
      field.ErrorBackgroundDrawableName = this.Game.Resources.SpriteSheetCommon.Unity_Field_Highlighted.Name;
      return field;
    }

    public void SetFontInfo(GameFontInfo captionFont, GameFontInfo inputFont, GameFontInfo errorFont)
    {
      this.Caption.SetFontInfo(captionFont);
      this.DataInput.SetFontInfo(inputFont);
      this.Error.SetFontInfo(errorFont);
    }
  }
}
