/*
 * A background panel that uses one of two layout sprites named through GameResources, with a
 * left-aligned caption label whose text comes from the term passed to the constructor.
 */
using UnityEngine;
namespace AssemblyCSharp
{
  public class GUICaptionPanel : GUIBackgroundLayoutPanel
  {
    protected GUILabel mCaption { get; private set; }

    public GUICaptionPanel(PrivotiaApplicationBase app, string name, string layout, string captionTerm)
      : base(app, name, layout, GameResources.GetDoubleDrawableName(app.Resources.SpriteSheetCommon.Unity_Myaccount_Layout.Name, app.Resources.SpriteSheetCommon.Unity_Myaccount_Layout_small.Name), false, false)
    {
      this.AddChild((GUIComponent) (this.mCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.FormCaptionFont)));
      this.mCaption.Alignment = TextAnchor.MiddleLeft;
      this.mCaption.SetResourceText(captionTerm);
      // The caption gets its own anchor matcher, with vector (0, -1), instead of the panel's
      // default.
      this.mCaption.OverrideMatcher = (IGameLayoutScreenMatcher) new GameCustomAnchorMatcher(new Vector2(0.0f, -1f));
    }
  }
}
