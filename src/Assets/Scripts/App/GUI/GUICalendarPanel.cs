/*
 * Shows one month as a five-row, seven-column grid of day numbers, starting on the Monday on or
 * before the 1st, and lets the user pick a day in that month. SetMonth fixes the month and the
 * first grid cell. SetAsset then asks the graph data model for daily candles. DataAvailable
 * collects the reply and SetCandleArray turns it into one direction code per cell, which OnGUI
 * draws as a red, grey or green backdrop. Because SetAsset builds its request from the month
 * field, SetMonth must run before SetAsset, and OnLayout must run before drawing so the styles and
 * sprites exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUICalendarPanel : GUIComponent
	{
		/// <summary>
		/// Any date in the shown month; only its Year and Month are read, to build requests and to
		/// tell in-month cells from out-of-month ones.
		/// </summary>
		private DateTime mDateMonth;
		/// <summary>
		/// Date of the top-left cell, always a Monday; cell i shows this date plus i days.
		/// </summary>
		private DateTime mCalendarStart;

		private GameFontInfo mDisabled;
		private GameFontInfo mNormal;
		private GUIStyle mSelectedStyle;
		private GUIStyle mNormalStyle;
		private GUIStyle mDisabledStyle;

		public event Action<DateTime?> DateSelected;

		/// <summary>
		/// Day marked as selected, compared by date part only; null means no day is highlighted.
		/// </summary>
		private DateTime? mSelected;

		/// <summary>
		/// Candles from the latest accepted reply, cleared by SetAsset before each new request.
		/// </summary>
		private List<AppPlatformCandleInfo> mCandels = new List<AppPlatformCandleInfo>();
		/// <summary>
		/// The request whose reply is still awaited; replies to any other request object are
		/// dropped.
		/// </summary>
		private AppGraphDataRequest mRequest;
		/// <summary>
		/// One entry per grid cell (5 x 7 = 35): -1 for no candle, otherwise the candle's direction
		/// code.
		/// </summary>
		private int[] mCandleArray = new int[35];

		private IGameDrawable mRed;
		private IGameDrawable mGreen;
		private IGameDrawable mGrey;

		public GUICalendarPanel (PrivotiaApplicationBase app, string name)
			: base(name, app)
		{
			mNormal = app.Resources.CalendarNormalFont;
			mDisabled = app.Resources.CalendarDisabledFont;
			ClearCandleArray ();
		}

		public void SetSelected(DateTime? selection)
		{
			mSelected = selection;
		}

		/// <summary>
		/// Steps back to the most recent given weekday and drops the time. With Monday as the start
		/// and a Sunday input, diff is 0 - 1 = -1, becomes 6, and the result is six days earlier.
		/// </summary>
		public static DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
		{
			int diff = dt.DayOfWeek - startOfWeek;
			if (diff < 0)
			{
				diff += 7;
			}
			
			return dt.AddDays(-1 * diff).Date;
		}

		public void ClearCandleArray()
		{
			for (int i = 0; i < mCandleArray.Length; i++) 
			{
				mCandleArray[i] = -1;
			}
		}

		/// <summary>
		/// Walks all 35 cells in order. Each cell takes the first candle whose time falls from noon
		/// of the previous day up to, but not including, noon of the cell's day. The candle index
		/// only moves forward, so candles must come in ascending time order. A cell with no candle
		/// in that window, or a null entry, gets -1.
		/// </summary>
		private void SetCandleArray()
		{
			DateTime date = mCalendarStart;

			int index = 0;
			int candelIndex = 0;
			for(int w=0; w<5; w++)
			{
				for(int d=0; d<7; d++)
				{
					DateTime offsetDate = new DateTime(date.Year, date.Month, date.Day, 12, 0, 0);
					offsetDate = offsetDate.AddDays(-1);

					for(;candelIndex < mCandels.Count;candelIndex ++)
					{
						if(mCandels[candelIndex].Time >= offsetDate)
						{
							break;
						}
					}

					if(candelIndex >= mCandels.Count)
					{
						mCandleArray[index] = -1;
					}
					else
					{
						AppPlatformCandleInfo candle = mCandels[candelIndex];
						if(candle != null)
						{
							var span = candle.Time - offsetDate;
							if(span.TotalDays < 1)
							{
								mCandleArray[index] = mCandels[candelIndex].GetCandleDirection();
							}
							else
							{
								mCandleArray[index] = -1;
							}
						}
						else
						{
							mCandleArray[index] = -1;
						}
					}
					
					index ++;
					date = date.AddDays(1);
				}
			}
		}

		/// <summary>
		/// Resets the candles, then requests daily candles. The window starts 12 hours before the
		/// 1st of the month, to line up with the noon-based matching in SetCandleArray. RequestTime
		/// is the number of minutes from that start to now. If now is 10 days and 12 hours after
		/// the 1st, that gives 11 days, or 15840 minutes.
		/// </summary>
		public void SetAsset(AppPlatformAssetData data)
		{
			mCandels.Clear ();
			ClearCandleArray ();

			mRequest = new AppGraphDataRequest("binary", data, null, "Candle", "d");

			DateTime start = new DateTime(mDateMonth.Year, mDateMonth.Month, 1);
			start -= TimeSpan.FromHours(12);

			DateTime last = start.AddMonths(1).AddMilliseconds(-1);

			DateTime now = Game.Model.Time.UtcNow;
			mRequest.RequestTime = (int)(now - start).TotalMinutes; 

			Game.Model.GraphDataModel.RequestGraphData(mRequest, DataAvailable);
		}

		/// <summary>
		/// Comparing by reference keeps a late reply to an earlier SetAsset call from filling the
		/// grid after a newer request has gone out.
		/// </summary>
		private void DataAvailable(AppGraphDataRequest request)
		{
			if(mRequest != request)
			{
				return;
			}

			if(request.Error == null)
			{
				var history = request.Result.GraphHistory as AppPlatformCandleGraphDataObject;
				if(history != null && history.IsValid() && !history.IsEmpty() && history.series!=null && history.series.Length > 0)
				{
					AppPlatformCandleGraphSeriesObject series = history.series[0];

					int count = history.series[0].PointCount();
					for (int i = 0; i < count; i++) 
					{
						mCandels.Add(series.GetCandle(i));
					}

					SetCandleArray();
				}
			}
			else
			{
				GameLogger.ErrorLog("enter data error " + request.Error);
			}
		}

		/// <summary>
		/// Only moves the grid; the candle array is not rebuilt here, so call SetAsset afterwards
		/// to fetch candles for the new month.
		/// </summary>
		public void SetMonth(DateTime date)
		{
			mDateMonth = date;
			DateTime start = new DateTime(date.Year, date.Month, 1);

			mCalendarStart = StartOfWeek (start, DayOfWeek.Monday);
		}

		/// <summary>
		/// Returns true for every mouse-down and passes all other event types to the base class.
		/// </summary>
		public override bool ProccessEvent (EventType type)
		{
			if(type == EventType.MouseDown)
			{
				return true;
			}

			return base.ProccessEvent (type);
		}

		private GUIStyle GetStyle(GameFontInfo info, bool selected)
		{
			GUIStyle font = Game.ResourceManager.GetLabelFont (info.FontName, info.Size);
			if (selected)
			{
				font.normal.textColor = info.selectedColor;
			}
			else
			{
				font.normal.textColor = info.color;
			}

			return font;
		}

		/// <summary>
		/// Styles and sprites are rebuilt on each layout, and OnGUI reads them without null checks
		/// for the styles.
		/// </summary>
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);

			mSelectedStyle = GetStyle (mNormal, true);
			mNormalStyle = GetStyle (mNormal, false);
			mDisabledStyle = GetStyle (mDisabled, false);

			mGreen = Game.ResourceManager.GetDrawable(Game.Resources.SpriteSheetCommon.Unity_Calendar_Green.Name, default(Rect));
			mRed = Game.ResourceManager.GetDrawable(Game.Resources.SpriteSheetCommon.Unity_Calendar_Red.Name, default(Rect));
			mGrey = Game.ResourceManager.GetDrawable(Game.Resources.SpriteSheetCommon.Unity_Calendar_Gray.Name, default(Rect));
		}

		/// <summary>
		/// A mouse-down is handled on its own and returns without drawing. The relative position is
		/// scaled by 7 and 5 to get the column and row. For example, (0.5, 0.3) gives column 3 and
		/// row 1, so index 10, which is mCalendarStart plus 10 days. Clicks on days outside the
		/// shown month are ignored.
		/// </summary>
		protected override void OnGUI ()
		{
			if(Event.current.type == EventType.MouseDown)
			{
				Rect pos = Position;
				if(!pos.Contains(MousePosition))
				{
					return;
				}

				Vector2 relative = GameCommon.GetInRectSpace(Position, MousePosition);

				int u = (int)(relative.x * 7);
				if(u < 0 || u >= 7)
				{
					return;
				}

				int v = (int)(relative.y * 5);
				if(v < 0 || v >= 5)
				{
					return;
				}

				int index = v * 7 + u;
				DateTime itemDate = mCalendarStart.AddDays(index);
				if(itemDate.Month == mDateMonth.Month)
				{
					mSelected = itemDate;
					if(DateSelected != null)
					{
						DateSelected(mSelected);
					}
				}

				return;
			}

			Rect position = Position;
			float x = position.x;
			float y = position.y;
			float width = position.width/7;
			float height = position.height/5;
			DateTime date = mCalendarStart;

			int index2 = 0;
			for(int v=0; v<5; v++)
			{
				// x goes back to the left edge for each row, while y moves down by one row height
				// after the row ends.
				position = Position;
				x = position.x;

				for(int u=0; u<7; u++, index2++, date = date.AddDays(1), x+=width)
				{
					// Days outside the month are drawn plainly, with no candle backdrop and no
					// selection highlight.
					if(date.Month != mDateMonth.Month)
					{
						GLRenderer.Label(new Rect(x, y, width, height), date.Day.ToString(), mDisabledStyle);
					}
					else
					{
						Rect place = new Rect(x, y, width, height);

						IGameDrawable image = null;
						switch (mCandleArray[index2]) {
						case 0:
							image = mRed;
							break;
						case 1:
							image = mGrey;
							break;
						case 2:
							image = mGreen;
							break;
						}

						// The backdrop is drawn before the label so the day number stays on top;
						// codes other than 0, 1 and 2 draw no backdrop.
						if (image != null) {
							image.Draw (place);
						}

						if (mSelected.HasValue)
						{
							if (date.Date == mSelected.Value.Date) 
							{
								GLRenderer.Label (place, date.Day.ToString (), mSelectedStyle);
								// Skips the normal label so a selected day is drawn only once, in
								// the selected style.
								continue;
							}
						}

						GLRenderer.Label(place, date.Day.ToString(), mNormalStyle);
					}
				}

				y+=height;
			}
		}

		public override string GUIType {
			get {
				return "CalendarPanel";
			}
		}
	}
}
