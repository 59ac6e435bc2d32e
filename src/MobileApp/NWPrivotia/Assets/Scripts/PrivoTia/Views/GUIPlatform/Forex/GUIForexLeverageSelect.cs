/*
 * Leverage picker for a forex rule. It splits the rule's comma-separated leverages into
 * multiselect buttons, selects the first one, and sizes a background to fit the buttons. Any
 * failure leaves no items and a hidden background.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIForexLeverageSelect : GUILayoutPanel
	{
		private GUISpannableLabel mLabel;
		private IGUIMultiSelectItem[] mItems;
		private GUIImage mBackround;
		private AppPlatformForexRule mRule;
		public GUIForexLeverageSelect(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Layout_Multiselect_Forex) {
			AddChild(mBackround = new GUIImage(app, "Fill", Game.Resources.SpriteSheetCommon.Unity_Image_FieldBG.Name));
			
			AddChild(mLabel = new GUISpannableLabel(app, AppLayoutNames.Unity_Label_Prompt));			
			AddChild(LeverageMultiSelect = new GUIMultiSelect(app, AppLayoutNames.Unity_Multiselect_Forex, mItems = new IGUIMultiSelectItem[0]));
			mBackround.HorizontalStretch = true;
			mLabel.AddStringSpan("(t)Leverage", app.Resources.ForexTopViewFont);
			// Span 0 is the leverage prompt and span 1 is the contract text that SetContracts
			// replaces.
			mLabel.AddStringSpan("(t)Contract", app.Resources.ForexContractFont);
		}

		public GUIMultiSelect LeverageMultiSelect { get; private set; }

		public void SetContracts(string val) {
			mLabel.SetItemValue(1, "(t)Contracts " + val);
		}
		/// <summary>
		/// Resizes the background after every layout, because the bounds of the buttons change with
		/// the layout.
		/// </summary>
		public override void OnLayout(Rect newPosition) {
			base.OnLayout(newPosition);
			DoBackPosition();
		}
		public void SetRule(AppPlatformForexRule selection) {
			mRule = selection;
			FillLeverage();
		}

		private void DoBackPosition() {
			LeverageMultiSelect.ResetItems(mItems);
			Rect multiSelectRect = LeverageMultiSelect.BoundComponents();
			// Widens the buttons' bounding rectangle by a scaled 10 units on the left and on the
			// right.
			float padding = Game.ResourceManager.AdjustDimention(10);
			multiSelectRect.xMin -= padding;
			multiSelectRect.xMax += padding;
			mBackround.Position = multiSelectRect;
		}

		private void FillLeverage() {
			RefreshData();
			try {
				// For example, "50, 100" gives the keys "50" and "100" with the labels "1:50" and
				// "1:100", and "50" is selected. A null rule throws here and the catch handles it.
				string[] strs = mRule.availableLeverages.Split(',');
				int count = strs.Length;
				mItems = new IGUIMultiSelectItem[count];
				string first = null;
				for (int i = 0; i < count; i++) {
					string lev = strs[i].Trim();
					ButtonMultiSelectItem item = new ButtonMultiSelectItem(lev, null, Game.Resources.SpriteSheetCommon.Unity_Button_60sec_Selected.Name, "1:" + lev, Game.Resources.PlatformMultiselectFont);
					if (first == null) {
						first = lev;
					}
					item.HorizontalStretch = true;
					item.Alignment = TextAnchor.MiddleCenter;

					mItems[i] = item;
				}
				DoBackPosition();
				if (first != null)
					LeverageMultiSelect.SelectAndInvoke(first);
				mBackround.Visible = true;
			} catch(Exception e){
				GameLogger.ErrorLog("leverage error"+e.ToString());
				LeverageMultiSelect.ResetItems(mItems = new IGUIMultiSelectItem[0]);
				mBackround.Visible = false;
			}
			
		}

		
	}
}
