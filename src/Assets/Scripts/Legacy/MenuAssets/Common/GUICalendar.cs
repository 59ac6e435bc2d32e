/*
 * A month-view calendar with arrow buttons, a month caption, a day-name header and a
 * GUICalendarPanel of day cells. mView holds the first day of the shown month; the arrows shift it
 * by one month and refresh the panel and caption. Selection is stored shifted by the connection's
 * time zone offset and shifted back on read and when raising DateSelected. In widget mode the
 * arrows are hidden, the view resets to the current month, taps raise nothing, and after
 * Initialize asset selection changes feed asset data to the panel.
 */
using System;

namespace AssemblyCSharp
{
	public class GUICalendar : GUIBackgroundLayoutPanel, IMVCItem
	{
		private GUIButton mLeftArrow;
		private GUIButton mRightArrow;
		private GUILabel mMonthYear;
		private GUICaptionContainer mDays;
		private GUICalendarPanel mPanel;
		private string[] mDayNames;
		private DateTime mToday;
		private DateTime mView;
		private DateTime? mSelected;
		private bool mIsWidget;
		private AppPlatformAssetData mAsset;

		public GUICalendar (PrivotiaApplicationBase app, string name, string background) : base(app, name, AppLayoutNames.Unity_Inner_Calendar, background, true, true)
		{
            DefaultMatcher = new GameProportionalStrechLayoutMatcher();
            
            AddChild(mLeftArrow = new GUIButton(app, AppLayoutNames.Unity_Market_Arrow_left, app.Resources.SpriteSheetCommon.Unity_Market_Arrow_Left.Name));
            AddChild(mRightArrow = new GUIButton(app, AppLayoutNames.Unity_Market_Arrow_right, app.Resources.SpriteSheetCommon.Unity_Market_Arrow_Right.Name));
            AddChild(mMonthYear = new GUILabel(app, AppLayoutNames.Unity_Market_Month_Caption,string.Empty, app.Resources.CalendarMonthFont));
            // Fixed Monday-first order, matching the panel's columns as laid out here.
            mDayNames = new[] { "Mo", "Tu", "We", "Th", "Fr", "Sa", "Su" };
            AddChild(mDays = new GUICaptionContainer(app, AppLayoutNames.Unity_Container_Days, AppLayoutNames.Unity_Container_Days,  mDayNames, app.Resources.CalendarDayFont));
            
            AddChild(mPanel = new GUICalendarPanel(app, AppLayoutNames.Unity_Calendar_Items));
            
            mLeftArrow.OnClick += LeftClick;
			mRightArrow.OnClick += RightClick;
			mPanel.DateSelected += Selected;
			mSelected = null;
			mPanel.SetSelected(mToday);
			SetViewDate( Game.Model.Time.UtcNow);
            
		}
		
		public event Action<DateTime?> DateSelected;

		public bool IsWidgetCalendar
		{
			get{ return mIsWidget; }
			set 
			{
				mIsWidget = value;
				mLeftArrow.Visible = !mIsWidget;
				mRightArrow.Visible = mLeftArrow.Visible;
				SetViewDate( Game.Model.Time.UtcNow);
			}
		}

		public DateTime? Selection 
		{
			get {
				var real = mSelected;
				// With an offset of +2 h, a stored 10:00 reads back as 08:00, and the setter adds
				// the offset again.
				return real.HasValue?(real.Value - Game.Model.Connection.Time.TimeZoneOffset): (DateTime?)null;
			}
			set {
				mSelected = value.HasValue?(value.Value +  Game.Model.Connection.Time.TimeZoneOffset): (DateTime?)null;
				mPanel.SetSelected(mSelected);
			}
		}
		
		public void Initialize ()
		{
			// Each call adds another handler; non-widget calendars ignore the change.
			Game.Model.AssetSelectionModel.AssetSelectionChanged += (obj) =>
			{
				if (!IsWidgetCalendar)
                    return;
				AppPlatformAssetData asset = null;
				if (obj != null && obj.Data!= null)
				{
					asset = obj.Data;
				}

				SetAsset(asset);
				
			};
		}
		
		private void SetAsset (AppPlatformAssetData asset)
		{
			mAsset = asset;
			// A null asset clears the panel's candle data instead of passing null on.
			if (mAsset == null)
			{
				mPanel.ClearCandleArray();
			}else{
				mPanel.SetAsset(mAsset);
			}
			
		}
		
		
		private void SetViewDate(DateTime date)
		{
			// Normalizing to day 1 keeps mView on the first of the month, so a date on the 31st
			// shows its month and later AddMonths steps stay on day 1.
			mView = new DateTime(date.Year, date.Month, 1);
			mPanel.SetMonth(mView);
			mMonthYear.Text = mView.ToString(Game.Config.CalendarMonthFormat);
		}
		private void Selected(DateTime? date)
		{
            // Widget calendars ignore day taps entirely.
            if (IsWidgetCalendar)
                return;
			if (DateSelected != null)
			{
				DateSelected(date.HasValue?(date.Value - Game.Model.Connection.Time.TimeZoneOffset): (DateTime?)null);
			}
				
			if (IsWidgetCalendar)
			{
                SetAsset(mAsset);
			}
		}
		private void LeftClick()
		{
			// AddMonths rolls the year over, so January minus one month gives December of the
			// previous year.
			mView = mView.AddMonths(-1);
            SetViewDate(mView);
			
            // Widget calendars re-send the asset after the month changes so the panel can show
            // data for the new month.
            if (IsWidgetCalendar)
			{
                SetAsset(mAsset);
			}
		}
		private void RightClick()
		{
			mView = mView.AddMonths(1);
            SetViewDate(mView);
			
            if (IsWidgetCalendar)
			{
				SetAsset(mAsset);
			}
		}
	}
}
