/*
 * Base for a form row holding a caption label, an input made by the subclass through CreateInput,
 * and an error label that is a child only while in error mode. EnterErrorMode sets the error term,
 * switches to the error row layout and adds the label. EnterNormalMode removes the label, clears
 * it and restores the normal layout. IsError reports which of the two modes was entered last.
 */
using UnityEngine;
namespace AssemblyCSharp
{
  public abstract class GUIFormInputError<T> : GUIValidationInput, IErrorInput where T : GUIComponent
  {
    private bool mIsError;

    public GUILabel Caption { get; private set; }

    public GUILabel Error { get; private set; }

    public T DataInput { get; private set; }

    public GUIFormInputError(PrivotiaApplicationBase app, string name)
      : base(app, name, AppLayoutNames.Unity_Container_Input_Row)
    {
      this.AddChild((GUIComponent) (this.Caption = new GUILabel(app, AppLayoutNames.Unity_Layout_Input_Row_Caption, string.Empty, app.Resources.FormInputErrorCaptionFont)));
      this.Caption.Alignment = TextAnchor.MiddleLeft;
      // CreateInput is an override called from this base constructor, before the subclass
      // constructor body runs. Overrides may only use state that is already set, such as Game.
      this.DataInput = this.CreateInput();
      this.AddChild((GUIComponent) this.DataInput);
      // The error label is created but not added; EnterErrorMode adds it.
      this.Error = new GUILabel(app, AppLayoutNames.Unity_Field_Input_Row_Error, string.Empty, app.Resources.FormInputErrorFont);
      this.DataInput.TabIndex = 0;
    }

    public abstract T CreateInput();

    public void EnterNormalMode()
    {
      this.mIsError = false;
      this.RemoveChild((GUIComponent) this.Error);
      this.Error.Text = string.Empty;
      this.ChangeLayout(AppLayoutNames.Unity_Container_Input_Row);
    }

    public void EnterErrorMode(string errorTerm)
    {
      this.mIsError = true;
      this.Error.SetResourceText(errorTerm);
      this.ChangeLayout(AppLayoutNames.Unity_Container_Input_Row_Error);
      this.AddChild((GUIComponent) this.Error);
      this.RequestLayout();
    }

    public bool IsError
    {
      get
      {
        return this.mIsError;
      }
    }
  }
}
