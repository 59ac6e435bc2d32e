/*
 * Two left-aligned labels, rate and time stamp, on a panel with no background sprite. Set writes
 * its arguments as literal text, while SetTerm treats both as resource terms that each label
 * resolves.
 */
using UnityEngine;
namespace AssemblyCSharp
{
  public class GUIExpiredLabel : GUIBackgroundLayoutPanel
  {
    private GUILabel mRate;
    private GUILabel mTimeStamp;

    public GUIExpiredLabel(PrivotiaApplicationBase app, string name)
      : base(app, name, AppLayoutNames.Unity_Time_Stamp_Rate_Expired_Position, (string) null, true, true)
    {
      this.AddChild((GUIComponent) (this.mRate = new GUILabel(app, AppLayoutNames.Unity_Rate, string.Empty, app.Resources.AlignedComponentFont)));
      this.AddChild((GUIComponent) (this.mTimeStamp = new GUILabel(app, AppLayoutNames.Unity_Time_Stamp, string.Empty, app.Resources.AlignedComponentFont)));
      this.mRate.Alignment = TextAnchor.MiddleLeft;
      this.mTimeStamp.Alignment = TextAnchor.MiddleLeft;
    }

    public void Set(string rate, string timeStamp)
    {
      this.mRate.Text = rate;
      this.mTimeStamp.Text = timeStamp;
    }

    public void SetTerm(string rate, string timeStamp)
    {
      this.mRate.SetResourceText(rate);
      this.mTimeStamp.SetResourceText(timeStamp);
    }
  }
}
