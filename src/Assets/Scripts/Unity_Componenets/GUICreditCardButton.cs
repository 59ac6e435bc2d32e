/*
 * A row with a left-aligned label and a plus-icon button. Toogle rotates the icon from 0 to 45
 * degrees when opening and from 45 back to 0 when closing, each time with a linear interpolator
 * built with 0.5.
 */
using UnityEngine;
namespace AssemblyCSharp
{
  public class GUICreditCardButton : GUILayoutPanel
  {
    public GUIButton Button { get; private set; }

    public GUILabel Label { get; private set; }

    public GUICreditCardButton(PrivotiaApplicationBase app, string name)
      : base(app, name, AppLayoutNames.Unity_Button_Action)
    {
      this.AddChild((GUIComponent) (this.Label = new GUILabel(app, AppLayoutNames.Unity_Label_BTN, string.Empty, app.Resources.DepositFundsItemAddCardFont)));
      this.Label.Alignment = TextAnchor.MiddleLeft;
      this.AddChild((GUIComponent) (this.Button = new GUIButton(app, AppLayoutNames.Unity_Image_IconPlus, (string) null)));
    }

    /// <summary>
    /// Every call starts a new animation from a fixed start angle, so two "open" calls in a row
    /// both start again from 0 degrees.
    /// </summary>
    public void Toogle(bool open)
    {
      if (open)
        this.Button.StartAnimation((GUIComponentAnimation) new GUIRotateAnimation(0.0f, 45f, (IGameInterpolator) new GUILinearInterpolator(0.5f)));
      else
        this.Button.StartAnimation((GUIComponentAnimation) new GUIRotateAnimation(45f, 0.0f, (IGameInterpolator) new GUILinearInterpolator(0.5f)));
    }
  }
}
