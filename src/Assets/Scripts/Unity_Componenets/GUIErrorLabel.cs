/*
 * An error notice: a panel on the error background sprite, holding an error icon and a label in
 * the error notification font; callers put the message in through Lable.
 */
namespace AssemblyCSharp
{
  public class GUIErrorLabel : GUIBackgroundLayoutPanel
  {
    private GUIImage mIcon;

    public GUILabel Lable { get; private set; }

    public GUIErrorLabel(PrivotiaApplicationBase app, string name)
      : base(app, name, AppLayoutNames.Unity_Label_Error, app.Resources.SpriteSheetCommon.Unity_Image_Error_Bg.Name, true, false)
    {
      this.AddChild((GUIComponent) (this.mIcon = new GUIImage(app, AppLayoutNames.Unity_Image_Error, app.Resources.SpriteSheetCommon.Unity_Image_Error.Name)));
      this.AddChild((GUIComponent) (this.Lable = new GUILabel(app, AppLayoutNames.Unity_Label_Error, string.Empty, app.Resources.ErrorNotificationFont)));
    }
  }
}
