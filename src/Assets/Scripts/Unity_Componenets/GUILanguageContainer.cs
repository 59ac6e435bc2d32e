/*
 * A flag image beneath a button named "Fill". The button's click is re-raised as OnClickWithArgs,
 * with this container as sender and empty args; nothing happens if no handler is attached.
 */
using System;
namespace AssemblyCSharp
{
  public class GUILanguageContainer : GUILayoutPanel, IGUIClickable
  {
    public event EventHandler OnClickWithArgs;

    public GUIButton Button { get; private set; }

    public GUIImage Flag { get; private set; }

    public GUILanguageContainer(PrivotiaApplicationBase app, string name)
      : base(app, name, AppLayoutNames.Unity_Languages)
    {
      this.AddChild((GUIComponent) (this.Flag = new GUIImage(app, AppLayoutNames.Unity_Image_Flag, (string) null, true)));
      this.AddChild((GUIComponent) (this.Button = new GUIButton(app, "Fill", (string) null)));
      this.Button.OnClick += new Action(this.OnClick);
    }

    private void OnClick()
    {
      if (this.OnClickWithArgs == null)
        return;
      this.OnClickWithArgs((object) this, EventArgs.Empty);
    }
  }
}
