/*
 * FAQ screen with a caption, a search combobox and a collapsible scroll list, built from the FAQ
 * JSON held by the connection. Initialize must run first so that every language change rebuilds
 * the content, and a rebuild happens only when the JSON object has changed. Each top-level JSON
 * key becomes a category in the search combobox and a group of list items. Typing in the search
 * box, or picking a category, lowercases the text and runs the list filter again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
	public class GUIFaqLayout : GUILayoutPanel, IMVCItem
	{
		private GUIInfoContainerCaption mCaption;
		private GUICombobox mSearch;
		private string mSearchTextLower;
		private LitJson.JsonData mCurrent;

		public GUIFaqLayout(PrivotiaApplicationBase app) : base(app, AppLayoutNames.Unity_Container_FAQ)
		{
			DefaultMatcher = new GameRelativeDistanceMatcher(app.ResourceManager);
			AddChild(mCaption = new GUIInfoContainerCaption(app, AppLayoutNames.Unity_Faq_Caption, app.Resources.FaqCaptionFont));
			mCaption.Label.SetResourceText("FAQCaption");
			AddChild(mSearch = GUICombobox.CreateDefaultWhite(app, AppLayoutNames.Unity_FAQ_Search));
			mSearch.InnerItem.Selected.SetFontInfo(app.Resources.FaqInputFont);
			mSearch.InnerItem.Selected.ToogleLabel(false);
			mSearch.AutoClose = true;
			AddChild(Items = new GUIScrollList(app, AppLayoutNames.Unity_FAQ_Scrollarea));
			Items.OnItemSelected += selected;
			
			Items.OverrideMatcher = new AppDeskMatcher(
				new GameCustomAnchorMatcher(new UnityEngine.Vector2(0, 0)),
				new GameCustomAnchorMatcher(new UnityEngine.Vector2(0, 0)),
				new GameCustomAnchorMatcher(new UnityEngine.Vector2(1, 1)),
				new GameCustomAnchorMatcher(new UnityEngine.Vector2(1, 1))
			);


			// Both picking a category and editing the text refresh the lowercased search string
			// before the filter runs.
			mSearch.ItemSelected += SearchChanged;
			mSearch.InnerItem.Selected.TextChanged += SearchChanged;
			Items.Filter += Filter;
			
		}

        public GUIScrollList Items { get; private set; }

        private void SearchChanged(object sender, System.EventArgs e) {
			mSearchTextLower = mSearch.InnerItem.Selected.Text.ToLower();
			Items.InvokeFilter();
		}
		private void Filter(GUIScrollList.FilterItemResult obj) {
			// Value starts true and becomes false for a question whose text contains the search
			// text. Collapse items copy their parent's FilterData.
			obj.Value = true;
			if(obj.Component is GUIFaqListItem) {
				GUIFaqListItem faq = obj.Component as GUIFaqListItem;
				string question = faq.Tag as string;
				if(question.ToLower().Contains(mSearchTextLower)) {
					obj.Value = false;
				}
			} else if(obj.Component is GUIFaqCollapseItem) {
				GUIFaqCollapseItem collapse = obj.Component as GUIFaqCollapseItem;
				obj.Value = collapse.Parent.FilterData;
			}
		}
        public void selected(object sender, GameItemSelectedEventArgs e) {
            if (e.Item is IScrollListCollapseItem) {
                int groupToCollapse = (e.Item as IScrollListCollapseItem).CollapseIndex;
                // A negative collapse index means the item has no group to toggle.
                if (groupToCollapse >= 0)
                    Items.ToogleCollapse(groupToCollapse);
            }
        }

        public void Initialize() {
			Game.Model.Connection.OnLanguageChanged += delegate (object sender, EventArgs e) { FillData(); };
		}
		private void FillData() {
			FaqData faq = Game.Model.Connection.Faq;
			if (faq == null || faq.InnerData == null)
				return;
			// Compares by reference, so the list is rebuilt only when the connection holds a
			// different JSON object.
			if (faq.InnerData != mCurrent) {
				CreateFromJsonData(faq.InnerData);
			}
		}
		private void CreateFromJsonData(LitJson.JsonData data) {
			// Clears the search selection and both lists before adding the new data, so entries
			// from the earlier language do not remain.
			mSearch.SelectAndInvoke(-1);
			mSearch.Items.Clear(true);
			Items.Clear(true);
			mCurrent = data;
			try {
				IDictionary<string, LitJson.JsonData> dictionary = data.AsDictionary();
				foreach (KeyValuePair<string, LitJson.JsonData> entry in dictionary) {					
					GUIButton btn = new GUIButton(Game, AppLayoutNames.Unity_Caption_Text, null);
					btn.SetText(Game.Resources.FaqInputFont, UnityEngine.TextAnchor.MiddleCenter, entry.Key);
					btn.OnClickWithArgs += SearchItemClick;
					mSearch.Items.AddItem(btn, true);
					Items.AddItems(ListItemCreator.FromFaqJson(Game, entry.Value, entry.Key), true);
				}
			} catch {
				mSearch.Items.Clear(true);
				Items.Clear(true);
				mCurrent = null;
			}

		}

		private void SearchItemClick(object sender, EventArgs e) {
			mSearch.SelectAndInvoke(IndexFromGui(sender as GUIComponent));
		}
		/// <summary>
		/// Gives the button's position in the combobox, or 0 when the button is not found.
		/// </summary>
		private int IndexFromGui(GUIComponent gui) {
			for (int i = 0; i < mSearch.Items.Count; i++)
				if (mSearch.Items.GetItem(i) == gui)
					return i;
			return 0;
		}
	}
}
