/*
 * Builds the item from three children added in order: the icon image, a left-aligned label whose
 * text stays empty until SetTextResources fills it, and a "Fill" button added last. Clicks on that
 * button are passed on through OnClick.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// A button made of an icon and a text beside it; the whole item is the button.
	public class GUIIconButtonItem : GUILayoutPanel
	{
		public GUIIconButtonItem(PrivotiaApplicationBase app, string name, string iconDrawableName)
			: base(app, name, AppLayoutNames.Unity_Multiselect_IconButton)
		{
			AddChild(new GUIImage(app, AppLayoutNames.Unity_Image_Icon, iconDrawableName));
			AddChild(Label = new GUILabel(app, AppLayoutNames.Unity_Label_Text, string.Empty, app.Resources.IconButtonFont));
			Label.Alignment = TextAnchor.MiddleLeft;
			AddChild(Button = new GUIButton(app, "Fill", null));
			Button.OnClick += click;
		}

		public event Action OnClick;

		public GUIButton Button { get; private set; }

		protected GUILabel Label { get; private set; }

		public void SetTextResources(string term)
		{
			Label.SetResourceText(term);
		}

		private void click()
		{
			// Without this check a click with no subscribers would throw.
			if (OnClick != null)
			{
				OnClick();
			}
		}
	}
}
