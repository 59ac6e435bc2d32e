
/*
 * Captioned panel holding the scrollable list of one asset index category. FillFromData sets the
 * caption from the category key and replaces the list with items built from that category's JSON.
 * Clicking a collapsible row toggles the group at its collapse index.
 */
using LitJson;
using UnityEngine;

namespace AssemblyCSharp {
    public class GUIAssetIndexListContainer : GUICaptionPanel {
        public GUIAssetIndexListContainer(PrivotiaApplicationBase app)
            :base(app, AppLayoutNames.Unity_Myaccount_Layout,AppLayoutNames.Unity_Asset_Index, "MainScreenIconAssetIndex") { 
            this.AddChild(this.Items = new GUIScrollList(app, AppLayoutNames.Unity_Scrollable_Area));
            this.Items.OnItemSelected += selected;
            this.Items.OverrideMatcher = new AppDeskMatcher(
          new GameCustomAnchorMatcher(new Vector2(0, 0)),
          new GameCustomAnchorMatcher(new Vector2(0, 0)),
          new GameCustomAnchorMatcher(new Vector2(1f, 1f)),
          new GameCustomAnchorMatcher(new Vector2(1f, 1f)));
        }


        public GUIScrollList Items { get; private set; }

        /// <summary>
        /// Only items implementing IScrollListCollapseItem with a collapse index of zero or more
        /// toggle; other selections are ignored.
        /// </summary>
        public void selected(object sender, GameItemSelectedEventArgs e) {
            if (e.Item is IScrollListCollapseItem) {
                int collapseIndex = ((IScrollListCollapseItem)e.Item).CollapseIndex;
                if (collapseIndex >= 0) {
                    this.Items.ToogleCollapse(collapseIndex);
                }
            }
        }

        /// <summary>
        /// The caption is the category key, used as a resource term.
        /// </summary>
        public void FillFromData(string caption, JsonData list) {
            this.mCaption.SetResourceText(caption);
            this.Items.SetItems(ListItemCreator.FromAssetIndexJson(this.Game, list), true);
        }
    }

}
