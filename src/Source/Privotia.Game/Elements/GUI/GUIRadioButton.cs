/*
 * Button that shows a checked state by swapping its DrawableName between two sprite names.
 * SetCheck stores the flag and picks the sprite, and IsChecked reports the flag. A new button
 * starts unchecked with the default sprite until SetCheck is called.
 */
using UnityEngine;
using LitJson;

namespace AssemblyCSharp
{
	public class GUIRadioButton : GUIButton
	{
		private string mDefaultDrawable;
		private string mCheckedDrawable;
		private bool mChecked;

		public GUIRadioButton (PrivotiaApplicationBase app, string name,string defaultDrawable, string checkedDrawable, bool check, int id)
			: base(app, name, defaultDrawable) {
			mDefaultDrawable = defaultDrawable;
			mCheckedDrawable = checkedDrawable;
			Id = id;
		}
		
		public int Id{get;private set;}

		public void SetCheck(bool check)
		{
			mChecked = check;
			DrawableName = check ? mCheckedDrawable : mDefaultDrawable; 
		}

		public bool IsChecked()
		{
			return mChecked;
		}
	}
}
