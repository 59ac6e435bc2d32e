/*
 * Offers a row of expiry choices for sixty-second positions, shown under a prompt label on a
 * background image. RefreshData builds one button for each configured expiry, keeping those at or
 * above the selected asset's minimum. It sorts the kept buttons by numeric id and selects one. Any
 * error empties the choices and hides the background. OnLayout and RefreshData both fit the
 * background to the choices' bounds.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace AssemblyCSharp
{
	public class GUIExpiryMultiSelect : GUILayoutPanel
	{
		GUILabel mLabel;
		IGUIMultiSelectItem[] mItems;
		GUIImage mBackround;

		public GUIExpiryMultiSelect (PrivotiaApplicationBase app, string name)
			: base (app, name, AppLayoutNames.Unity_Layout_Multiselect_60Sec)
		{
			this.AddChild (mBackround = new GUIImage (app, "Fill", Game.Resources.SpriteSheetCommon.Unity_Image_FieldBG.Name));
			this.AddChild (mLabel = new GUILabel (app, AppLayoutNames.Unity_Label_Prompt, string.Empty, app.Resources.ExpiryMultiSelectFont));
			this.AddChild (TimeMultiSelect = new GUIMultiSelect (app, AppLayoutNames.Unity_Multiselect_60Sec, mItems = new IGUIMultiSelectItem[0]));

			mBackround.HorizontalStretch = true;

			mLabel.Alignment = TextAnchor.MiddleLeft;
			mLabel.SetResourceText ("sixtySecondsExpiry");
		}

		public GUIMultiSelect TimeMultiSelect{ get; private set;}

		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			DoBackPosition ();
		}

		void DoBackPosition ()
		{
			// The background spans the choices' bounds, widened by a border of 10 scaled through
			// AdjustDimention on each side; its height is unchanged.
			Rect backPos = TimeMultiSelect.BoundComponents ();
			float backgroundBorder = Game.ResourceManager.AdjustDimention (10);

			backPos.xMin -= backgroundBorder;
			backPos.xMax += backgroundBorder;
			mBackround.Position = backPos;
		}

		public override void RefreshData ()
		{
			base.RefreshData ();

			var settings = Game.Model.Connection.Settings;

			try {
				var JArray = settings.sixtySecondsExpiryTime;
				var count = JArray.Count;

				// With no selected asset, the method returns and the previous choices stay as they
				// were.
				if (Game.Model.AssetSelectionModel.SelectedAssets == null
				    || Game.Model.AssetSelectionModel.SelectedAssets.Count() == 0
				    || Game.Model.AssetSelectionModel.SelectedAssets.FirstOrDefault() == null) {
					return;
				}
				var minExpiryTime = Game.Model.AssetSelectionModel.SelectedAssets.FirstOrDefault().Data.minSixtySecondsExpiry;
				List<IGUIMultiSelectItem> expiryList = new List<IGUIMultiSelectItem> ();
				String firstString = null;

				for (int i = 0; i < count; i++) {
					string item = ((String)JArray [i]);

					if (minExpiryTime != null) {
						GameLogger.DebugLog ("int.Parse(item) = " + int.Parse (item) + " minExpiryTime.Value = " + minExpiryTime.Value);
					}
					// Each entry is parsed as an integer. With minimum 45, the entries "60", "30"
					// and "120" keep "60" and "120". A missing minimum keeps them all.
					if ((minExpiryTime == null || int.Parse (item) >= minExpiryTime.Value)) {
						GameLogger.DebugLog ("minExpiryTime " + minExpiryTime);
						ButtonMultiSelectItem itemButton = new ButtonMultiSelectItem (item, null, Game.Resources.SpriteSheetCommon.Unity_Button_60sec_Selected.Name, item, Game.Resources.PlatformMultiselectFont);

						// firstString is the first kept entry in settings order, not after
						// sorting: with no minimum, the list above sorts to 30, 60, 120 but "60"
						// is selected.
						if (firstString == null) {
							firstString = item;
						}
						itemButton.HorizontalStretch = true;
						itemButton.Alignment = TextAnchor.MiddleCenter;
						expiryList.Add (itemButton);
					}
				}
				GameLogger.DebugLog ("expiryList.count = " + expiryList.Count + " count = " + count);
				mItems = expiryList.ToArray ();
				DoBackPosition ();
				BubbleSortItems (mItems);
				TimeMultiSelect.ResetItems (mItems);
				if (firstString != null) {
					TimeMultiSelect.SelectAndInvoke (firstString);
				}
				mBackround.Visible = true;
			} catch (Exception e) {
				GameLogger.ErrorLog ("expiry times error " + e.ToString () + "");
				TimeMultiSelect.ResetItems (mItems = new IGUIMultiSelectItem[0]);
				mBackround.Visible = false;
			}
		}

		/// <summary>
		/// Sorts in place by Id parsed as an integer, so "120" comes after "60" instead of before
		/// it as a string sort would place it.
		/// </summary>
		private void BubbleSortItems (IGUIMultiSelectItem[] arrayToSort)
		{
			int n = arrayToSort.Length;

			for (int i = 0; i < n - 1; i++) {
				// Each pass carries the smallest remaining item down to index i. For
				// ["120","30","60"], pass 0 swaps 120 and 30 to give [30,120,60], and pass 1 swaps
				// 120 and 60 to give [30,60,120].
				for (int j = n - 1; j > i; j--) {
					if (int.Parse (arrayToSort [j - 1].Id).CompareTo (int.Parse (arrayToSort [j].Id)) > 0) {
						IGUIMultiSelectItem temp = arrayToSort [j - 1];

						arrayToSort [j - 1] = arrayToSort [j];
						arrayToSort [j] = temp;
					}
				}
			}
		}
	}
}
