/*
 * A date-picker combobox: an inner item shows the chosen date and an icon, and a hidden
 * GUICalendar serves as the popup. Clicking the icon clears a set date, raising
 * ItemSelected(null), or else opens the calendar. A date picked in the calendar fills the text,
 * swaps the icon to the clear icon and raises ItemSelected. Select sets a date from code without
 * raising the event. CreateDefault builds the control with the calendar dropdown layout and
 * reduces it to the inner item's original rectangle.
 */
using System;

namespace AssemblyCSharp
{
	public class GUICalendarDropDown : GUIDropdownControlBase
	{
		DateTime? mSelected;
		/// <summary>
		/// The name also serves as the layout name.
		/// </summary>
		public GUICalendarDropDown (PrivotiaApplicationBase app, string name) : this(app, name, name)
		{
		}

		public GUICalendarDropDown (PrivotiaApplicationBase app, string name, string layoutName) : base (app, name, layoutName)
		{
            InnerItem = new GUIComboboxInnerItem(app, AppLayoutNames.Unity_Calendar_InnerItem, AppLayoutNames.Unity_Calendar_InnerItem);
			InnerItem.DropDownDrawable = Game.Resources.SpriteSheetCommon.Unity_Image_Calendar.Name;

            Calendar = new GUICalendar(app, AppLayoutNames.Unity_Dropdown,app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name);
            Calendar.Visible = false;
            Calendar.MakePopup(Game.Resources.DefultComoboPopup);
            AddChild(InnerItem);
            AddChild(Calendar);

			// Takes the calendar's initial selection, already converted by its Selection getter.
			mSelected = Calendar.Selection;

			InnerItem.OnDropdownClick += dropDownClick;
			Calendar.DateSelected += selected;
		}
        public static GUICalendarDropDown CreateDefaultWhite(PrivotiaApplicationBase app, string name)
        {
            var instance = CreateDefault(app,name);

            instance.InnerItem.BackgroundDrawable = app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;

            return instance;
        }
		public static GUICalendarDropDown CreateDefault(PrivotiaApplicationBase app, string name)
		{
			var instance = new GUICalendarDropDown(app, name,AppLayoutNames.Unity_Calendar_Dropdown);
			
			// The inner item's rectangle from the layout is read before the matchers change and is
			// passed to ReduceTo.
			var origin = instance.GetComponentOriginalPosition(instance.InnerItem.UniqueName);
			
            instance.InnerItem.Selected.SetFontInfo(app.Resources.CalendarComboFontWhite);
            instance.InnerItem.OverrideMatcher = new GameStretchMatcher();
			instance.DropDownItem.OverrideMatcher = new GameStretchMatcher();
            instance.ReduceTo(origin);		
		
			return instance;
		}

		public DateTime? Selection
		{
			get { return mSelected; }
		}

		/// <summary>
		/// Unlike a calendar pick, this raises no ItemSelected and formats with DateTime.ToString
		/// instead of the model's time formatter.
		/// </summary>
		public void Select(DateTime t)
		{
			Calendar.Selection = t;
			mSelected = t;
			InnerItem.Selected.Text = t.ToString(Game.Config.DateOnlyFormat);
			InnerItem.DropDownDrawable = Game.Resources.SpriteSheetCommon.Unity_Image_IconX_Calendar.Name;
		}
		
		public event Action<DateTime?> ItemSelected;

		private void dropDownClick(Object sender, EventArgs args)
		{
			// The icon doubles as a clear button: with a selection it resets the calendar, text
			// and icon and raises ItemSelected(null); otherwise it shows the calendar popup.
			if (mSelected != null)
			{
				Calendar.Selection = null;
				InnerItem.Selected.Text = string.Empty;
				InnerItem.DropDownDrawable = Game.Resources.SpriteSheetCommon.Unity_Image_Calendar.Name;
				mSelected = null;
				if (ItemSelected != null)
				{
					ItemSelected(null);
				}				
			}else{
                GameLogger.DebugLog(UniqueName + " combo drop down click");
				Calendar.Visible = true;
				DropDown();
			}
		}	
		
		private void selected(DateTime? date)
		{
			// A null date leaves mSelected and the text unchanged and only restores the calendar
			// icon.
			if (date != null)
			{
				mSelected = date;
				InnerItem.Selected.Text = Game.Model.Time.FormatDateTime(date.Value, Game.Config.DateOnlyFormat);
				InnerItem.DropDownDrawable = Game.Resources.SpriteSheetCommon.Unity_Image_IconX_Calendar.Name;
				if (ItemSelected != null)
				{
					ItemSelected(date.Value);	
				}
			}else{
				InnerItem.DropDownDrawable = Game.Resources.SpriteSheetCommon.Unity_Image_Calendar.Name;
			}
				
		}

        public override GUIComponent DropDownItem
        {
            // Returning the calendar lets the base class treat it as the popup content.
            get { return Calendar; }
        }

        protected override void ClearInput()
        {
            
        }		

		public GUIComboboxInnerItem InnerItem
		{
			get;
			private set;
		}

		
		public GUICalendar Calendar
		{
			get;
			private set;
		}
	}
}
