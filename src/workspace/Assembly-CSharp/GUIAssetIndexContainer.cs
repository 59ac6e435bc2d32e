/*
 * Tab page listing the asset index. The top-level keys of the index JSON become tab buttons, and
 * choosing one fills the embedded list with that key's entries. Enter and language changes call
 * FillData, which rebuilds the tabs only when the connection holds a different index object than
 * the one last used. mEntered is set by Enter and cleared by Exit, so language changes do not
 * refill a page that is not shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;

namespace AssemblyCSharp {
    public class GUIAssetIndexContainer : GUIMultiselectContainer, IMVCItem, IPageTabItem {
        private GUIAssetIndexListContainer mListContainer;

        /// <summary>
        /// Tab items built from the current JSON, handed to the base class through
        /// CreateMultiSelectItems.
        /// </summary>
        private List<IGUIMultiSelectItem> mItems = new List<IGUIMultiSelectItem>();

        /// <summary>
        /// The JSON object the tabs were built from. FillData compares it by reference, and
        /// ItemSelected indexes it by tab id.
        /// </summary>
        private LitJson.JsonData mCurrent;

        private bool mEntered;

        public GUIAssetIndexContainer(PrivotiaApplicationBase app, string name)
            : base(app, name) {
            this.AddChild(this.mListContainer = new GUIAssetIndexListContainer(app));

            this.mListContainer.OverrideMatcher = new AppDeskMatcher(
          new GameCustomAnchorMatcher(new Vector2(0, 0), true),
          new GameCustomAnchorMatcher(new Vector2(0, 0), true),
          new GameCustomAnchorMatcher(new Vector2(1f, 1f)),
          new GameCustomAnchorMatcher(new Vector2(1f, 1f)));
        }

        /// <summary>
        /// Makes one tab per key, with the key as both id and text. With two or more tabs, the
        /// first and last get the top_bottom artwork, passing false for the first and true for the
        /// last; a single tab keeps the middle artwork. Any exception, such as data that is not a
        /// JSON object, leaves no tabs and clears mCurrent so that a later FillData tries again.
        /// Reset runs in either case.
        /// </summary>
        private void CreateFromJsonData(JsonData data) {
            this.mItems.Clear();
            mCurrent = data;
            try {
                GameFontInfo font = Game.Resources.AssetIndexCategoryFont;
                IDictionary<string, JsonData> items = data.AsDictionary();
                bool first = true;
                foreach (var item in items) {
                    this.mItems.Add(new ButtonMultiSelectItem(item.Key, Game.Resources.SpriteSheetCommon.Unity_Button_TAB_middle.Name,
                    Game.Resources.SpriteSheetCommon.Unity_Button_TAB_middle_Active.Name, item.Key, font));
                }

                if (this.mItems.Count > 1) {
                    ((ButtonMultiSelectItem)this.mItems[0]).SetDrawables(Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom.Name,
              Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom_Active.Name, false);

                    ((ButtonMultiSelectItem)this.mItems[this.mItems.Count - 1]).SetDrawables(Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom.Name,
              Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom_Active.Name, true);
                }
            } catch {
                this.mItems.Clear();
                mCurrent = null;
            }
            this.Reset();
        }


        /// <summary>
        /// Null ids and a missing JSON are ignored. A failed lookup is swallowed and leaves the
        /// list as it was.
        /// </summary>
        protected override void ItemSelected(MultiSelectItemSelectedEventArgs e) {
            if (e.Id == null) {
                return;
            }

            if (mCurrent == null) {
                return;
            }

            try {
                LitJson.JsonData collection = this.mCurrent[e.Id];
                mListContainer.FillFromData(e.Id, collection);
            } catch {
            }
        }

        protected override IGUIMultiSelectItem[] CreateMultiSelectItems() {
            return this.mItems.ToArray();
        }

        protected override GUIComponent[] CreateMultiSelectComponents() {
            return new GUIComponent[0];
        }

        /// <summary>
        /// Uses reference comparison: the same index object skips the rebuild, while a new object
        /// from the connection rebuilds the tabs even if its content is equal.
        /// </summary>
        private void FillData() {
            var index = Game.Model.Connection.AssetIndex;
            if (index == null || index.InnerData == null) {
                GameLogger.ErrorLog("asset index null");
                return;
            }

            if (index.InnerData != mCurrent) {
                this.CreateFromJsonData(index.InnerData);
            }
        }

        public void Enter() {
            this.mEntered = true;
            this.FillData();
        }

        /// <summary>
        /// Language changes refill the tabs only while the page is entered.
        /// </summary>
        public void Initialize() {
            this.Game.Model.Connection.OnLanguageChanged += (object sender, EventArgs e) => {
                if (this.mEntered) {
                    this.FillData();
                }
            };
        }

        public void Exit() {
            this.mEntered = false;
        }


        /// <summary>
        /// The page can open only once the connection has an asset index with data.
        /// </summary>
        public bool CanEnter() {
            var index = Game.Model.Connection.AssetIndex;
            if (index == null || index.InnerData == null) {
                return false;
            }

            return true;
        }
    }
}
