/*
 * A multi-select of game types. It starts empty and gets items only when the connection raises
 * OnInitialized after Initialize has been called. That handler builds four icon buttons (binary,
 * long term, pairs, sixty seconds), drops those whose id the config disables, replaces the items
 * and selects the first. Update requests a layout at most about once a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace AssemblyCSharp
{
  public class GUIGameMultiSelect : GUIMultiSelect, IMVCItem
  {
    private float mLastTimeLayout;
    private IGUIMultiSelectItem[] mGameMultiSelectItems;
    private float mTimeToLayout;

    public GUIGameMultiSelect(PrivotiaApplicationBase app, string name)
      : base(app, AppLayoutNames.Unity_Multiselect_Platforms_expired, (IEnumerable<IGUIMultiSelectItem>) new IGUIMultiSelectItem[0])
    {
      this.mGameMultiSelectItems = new IGUIMultiSelectItem[0];
      this.mTimeToLayout = 1f;
      this.Wrap = true;
    }

    /// <summary>
    /// Items appear only when OnInitialized is raised after this call. Each call adds another
    /// handler, and each initialization rebuilds the list.
    /// </summary>
    public void Initialize()
    {
      this.Game.Model.Connection.OnInitialized += (EventHandler) ((sender, e) =>
      {
        this.mGameMultiSelectItems = new IGUIMultiSelectItem[4]
        {
          (IGUIMultiSelectItem) new RichButtonMultiselectItem("binary", "binaryOption", AppLayoutNames.Unity_Multiselect_IconButton, this.Game.Resources.SpriteSheetCommon.Unity_Icon_Binary_Small_Active.Name, this.Game.Resources.SpriteSheetCommon.Unity_Icon_Binary_Small.Name),
          (IGUIMultiSelectItem) new RichButtonMultiselectItem("longTerm", "longTerm", AppLayoutNames.Unity_Multiselect_IconButton, this.Game.Resources.SpriteSheetCommon.Unity_Icon_OneTouch_Small_Active.Name, this.Game.Resources.SpriteSheetCommon.Unity_Icon_OneTouch_Small.Name),
          (IGUIMultiSelectItem) new RichButtonMultiselectItem("pairs", "pairs", AppLayoutNames.Unity_Multiselect_IconButton, this.Game.Resources.SpriteSheetCommon.Unity_Icon_Pairs_Small_Active.Name, this.Game.Resources.SpriteSheetCommon.Unity_Icon_Pairs_Small.Name),
          (IGUIMultiSelectItem) new RichButtonMultiselectItem("sixtySeconds", "sixtySec", AppLayoutNames.Unity_Multiselect_IconButton, this.Game.Resources.SpriteSheetCommon.Unity_Icon_Sec_Small_Active.Name, this.Game.Resources.SpriteSheetCommon.Unity_Icon_Sec_Small.Name)
        };
        // Disabled ids are filtered out. For example, with "pairs" disabled three items remain and
        // index 0 is still the binary button.
        this.mGameMultiSelectItems = ((IEnumerable<IGUIMultiSelectItem>) this.mGameMultiSelectItems).Where<IGUIMultiSelectItem>((Func<IGUIMultiSelectItem, bool>) (x => !this.Game.Model.Config.IsDisabled(x.Id))).ToArray<IGUIMultiSelectItem>();
        this.ResetItems(this.mGameMultiSelectItems);
        this.SelectAndInvoke(0);
      });
    }

    protected override void Update()
    {
      base.Update();
      // Uses the same real-time throttle as elsewhere: a layout is requested only after more than
      // mTimeToLayout (1 second) has passed.
      if ((double) Time.realtimeSinceStartup - (double) this.mLastTimeLayout <= (double) this.mTimeToLayout)
        return;
      this.mLastTimeLayout = Time.realtimeSinceStartup;
      this.RequestLayout();
    }
  }
}
