/*
 * A pad item wrapping a word-wrapped, upper-left label. Its height is measured from the label's
 * current text at the given inner width, so it grows as the text gets longer.
 */
using UnityEngine;
namespace AssemblyCSharp
{
  public class GUILabelPadItem : GUIPadItem<GUILabel>
  {
    public GUILabelPadItem(PrivotiaApplicationBase app, string name, GameFontInfo info)
      : base(app, name)
    {
      // The font passed in replaces the LabelPadItemFont that CreateInnerItem set.
      this.InnerItem.SetFontInfo(info);
    }

    public override GUILabel CreateInnerItem(PrivotiaApplicationBase app, string name)
    {
      return new GUILabel(app, name, string.Empty, app.Resources.LabelPadItemFont)
      {
        WordWrap = true,
        Alignment = TextAnchor.UpperLeft
      };
    }

    public override float GetInnerComponentHeight(float innerWidth)
    {
      return this.InnerItem.MessureHeight(this.InnerItem.Text, innerWidth);
    }
  }
}
