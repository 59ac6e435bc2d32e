/*
 * Base for single-choice radio groups. A subclass fills mRadioList and then calls CompleteInit,
 * which adds each item, hooks its click and checks the first one. A click unchecks every other
 * item and checks the clicked one, using the button's Id as its list position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIRadioSelectLayout : GUILayoutPanel
	{
		protected GUILabel mCaption;
		protected List<GUIGenderRadioItem> mRadioList;
		private int mListIndex;

		public GUIRadioSelectLayout(PrivotiaApplicationBase app, string name): base (app, name){
			AddChild (mCaption = new GUILabel (app, AppLayoutNames.Unity_Label_Gender_field, string.Empty, app.Resources.CreateAccountDialogTextFieldFont));
		}

		/// <summary>
		/// mRadioList must be filled before this call, and it needs at least one item because index
		/// 0 is checked.
		/// </summary>
		protected void CompleteInit(){
			foreach (GUIGenderRadioItem item in mRadioList) {
				AddChild (item);
				item.Radio.OnClickWithArgs += RadioSelect;
			}
		
			RadioSelectByIndex (0);
		}

		void RadioSelectByIndex (int index)
		{
			for (int i = 0; i < mRadioList.Count; i++) {
				if (i != index) {
					mRadioList [i].SetCheck (false);
				}
			}
			mRadioList [index].SetCheck (true);

		}

		void RadioSelect (object sender, EventArgs e)
		{
			// The button's Id is used directly as a list index, so Ids must equal the items'
			// positions, e.g. Id 2 for the third item.
			RadioSelectByIndex (((GUIRadioButton)sender).Id);
		}

	}

}
