/*
 * Builds the visible part of a combobox: a stretched background image, an optional caption, a
 * drop-down arrow button, a "Fill" button named for the whole area, and an editable field that
 * shows the current choice. Clicks on either button go through dropdownClick to the
 * OnDropdownClick handler, which the owning combobox sets. Text set through SelectedText first
 * goes through the string resource lookup.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIComboboxInnerItem : GUILayoutPanel
	{
		public GUIButton mDropDownButton{get; private set;}
		public GUILabel Caption{get; private set;}
		public GUIField Selected{get; private set;}
		public GUIImage mBackground{get; private set;}
		
		public GUIComboboxInnerItem (PrivotiaApplicationBase app, string name) : this(app, name, AppLayoutNames.Unity_Layout_Combo)
		{
		}

		private GUIButton mAll;
		
		public GUIComboboxInnerItem(PrivotiaApplicationBase app, string name, string layoutName) : 
			base(app, name, layoutName)
		{
			AddChild(mBackground = new GUIImage(app, AppLayoutNames.Unity_Field_Regular,app.Resources.SpriteSheetCommon.Unity_Image_FieldBG.Name));
			mBackground.OverrideMatcher = new GameStretchMatcher ();
			mBackground.HorizontalStretch = true;
			mBackground.VerticalStretch = false;
			Caption = new GUILabel (app, AppLayoutNames.Unity_Label_Text, string.Empty, app.Resources.ComboCaptionFont);
			Caption.Alignment = TextAnchor.MiddleLeft;

			mDropDownButton = new GUIButton (app, AppLayoutNames.Unity_Button_Dropdown, app.Resources.SpriteSheetCommon.Unity_Button_Dropdown.Name);
			mDropDownButton.OnClick += dropdownClick;

			// A second button, created with no drawable, that raises the same drop-down click as
			// the arrow.
			AddChild (mAll = new GUIButton (Game, "Fill", null));
			mAll.OnClick += dropdownClick;


			Selected = new GUIField (app, AppLayoutNames.Unity_Label_Selected, app.Resources.ComboboxInnerItemSelectedFont);
			Selected.OverrideMatcher = new GameStretchMatcher ();
			Selected.Alignment = TextAnchor.MiddleCenter;
			Selected.ToogleLabel(true);
			// Any exception from adding the caption is caught and discarded, so the arrow and the
			// field are still added.
			try
			{
				AddChild (Caption);
			}
			catch(System.Exception)
			{}
			AddChild (mDropDownButton);
			AddChild (Selected);
			Selected.TabIndex = 0;
		}
		/// <summary>
		/// Removes the caption and switches to a layout that has no caption slot.
		/// </summary>
		public void RemoveCaption(string layoutName)
		{
			RemoveChild (Caption);
			ChangeLayout (layoutName);
		}
		
		/// <summary>
		/// Shows or hides only the arrow button; the "Fill" button stays clickable either way.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return mDropDownButton.Visible;
			}
			set
			{
				mDropDownButton.Visible = value;
			}
		}
		
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
		}

		public EventHandler OnDropdownClick;

		private void dropdownClick()
		{
			if (OnDropdownClick != null) {
				OnDropdownClick(this, EventArgs.Empty);
			}
		}

		public string BackgroundDrawable
		{
			get{
				return mBackground.DrawableName;
			}
			set{
				mBackground.DrawableName = value;
			}
		}
		
		public string DropDownDrawable
		{
			get{
				return mDropDownButton.DrawableName;
			}
			set{
				mDropDownButton.DrawableName = value;
			}
		}
		
		public string CaptionText
		{
			get{
				return Caption.Text;
			}
			set{
				Caption.Text = value;
			}
		}
		
		public string SelectedText
		{
			get{
				return Selected.Text;
			}
			set{
				// Values go through the string resource lookup before being shown, while the
				// getter returns the field text as it is stored.
				Selected.Text = Game.ResourceManager.InternalGetStringResource(value);
			}
		}
	}
}
