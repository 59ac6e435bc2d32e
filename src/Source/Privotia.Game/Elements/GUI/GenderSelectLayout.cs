/*
 * Radio layout for choosing gender, with a "Gender" caption and two items. Index 0 is Male with id
 * 0, and index 1 is Female with id 1. Both items are in mRadioList before CompleteInit runs.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class GUIGenderSelectLayout : GUIRadioSelectLayout
	{	
        public GUIGenderSelectLayout(PrivotiaApplicationBase app) 
            : base(app, AppLayoutNames.Unity_Radio_layout)
		{
			mCaption.SetResourceText("Gender");
			mRadioList = new List<GUIGenderRadioItem>();
            mRadioList.Add(new GUIGenderRadioItem(app, AppLayoutNames.Unity_Radio_BTN, string.Empty, 0));
			mRadioList[0].Label.SetResourceText("Male");
            
            mRadioList.Add(new GUIGenderRadioItem(app, AppLayoutNames.Unity_Radio_BTN2, string.Empty, 1));
			mRadioList[1].Label.SetResourceText("Female");			
			
			CompleteInit();
		}

		/// <summary>
		/// Returns Male only when the first radio is checked, so Female is returned whenever it is
		/// not, including when neither radio is checked.
		/// </summary>
		public int GetStatusForSubmit()
		{
			return  mRadioList[0].Radio.IsChecked() ? (int)AppPlatformGenderList.Male : (int)AppPlatformGenderList.Female;
		}
	}
}
