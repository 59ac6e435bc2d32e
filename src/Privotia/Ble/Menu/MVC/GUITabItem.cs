/*
 * Provides a tab button in a side or top variant, with a caption, an icon, and a background shown
 * only while toggled. Its invisible full-area button raises OnClickWithArgs only while the tab is
 * enabled. Toogle swaps the icon between the normal and clicked drawables. After
 * SetOpenPositionNotification, Update refreshes a badge with the open-position count, capped at
 * 99, at most once per second. SetEnabled also dims the tab to 0.3 alpha.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUITabItem : GUILayoutPanel, IGUIClickable, IGUIDisable, IGUIToogleClickable
	{
		public event EventHandler OnClickWithArgs;

		public GUILabel Caption { get; private set; }

		public GUIImage Icon { get; private set; }

		private GUIImage mTab;
		private GUIImage mBack;
		private GUIButton mAll;
		private string mDrawable;
		private string mClickDrawable;
		private string mClickBack;
		private bool mIsSide;
		private bool mEnabled = true;

		private bool mHasOpenPositionsNotification;
		private int mOpenPositionsCount;
		private float mLastTimeNotificationRefresh;
		private float mTimeToRefreshNotification = 1;

		public GUIImage NotificationIcon { get; private set; }
		public GUILabel NotificationCaption { get; private set; }
		
		public GUITabItem(PrivotiaApplicationBase app, string name, bool isSide, string drawable, string clickDrawable, string textResource)
			: base(app, name, isSide ? AppLayoutNames.Unity_Multiselect_Side_Button : AppLayoutNames.Unity_Multiselect_Upper_Button)
		{
			// The side variant swaps in the side background drawable.
			string back = app.Resources.SpriteSheetCommon.Unity_Multiselect_Top_Bg.Name;

			mIsSide = isSide;
			if (isSide)
				back = app.Resources.SpriteSheetCommon.Unity_Multiselect_Side_Bg.Name;

			mClickBack = back;

			mDrawable = drawable;
			mClickDrawable = clickDrawable;

			AddChild(mAll = new GUIButton(app, "Fill", null, null));
			AddChild(mBack = new GUIImage(app, "Fill", null));
			// A side tab stretches its background vertically, and a top tab stretches it
			// horizontally.
			mBack.HorizontalStretch = !isSide;
			mBack.VerticalStretch = isSide;

			AddChild(Caption = new GUILabel(app, AppLayoutNames.Unity_Label_btn, string.Empty, app.Resources.TabItemFont));
			Caption.SetResourceText(textResource);
			Caption.Alignment = TextAnchor.UpperCenter;

			mBack.DrawableName = mClickBack;
			Caption.WordWrap = true;
			AddChild(Icon = new GUIImage(app, AppLayoutNames.Unity_Icon_btn, drawable));

			// The initial untoggled call hides the background and sets the normal icon.
			Toogle(false);
			mAll.OnClick += () =>
			{
				if (mEnabled && OnClickWithArgs != null)
					OnClickWithArgs.Invoke(this, EventArgs.Empty);
			};
		}

		public void SetOpenPositionNotification()
		{
			// The badge icon and its count label share the same layout slot.
			AddChild(NotificationIcon = new GUIImage(Game, AppLayoutNames.Unity_Notification_icon, Game.Resources.SpriteSheetCommon.Unity_Notification_icon.Name));
			AddChild(NotificationCaption = new GUILabel(Game, AppLayoutNames.Unity_Notification_icon, "1", Game.Resources.NotificationFont));
			NotificationCaption.Alignment = TextAnchor.MiddleCenter;
			mHasOpenPositionsNotification = true;
			RefreshOpenPositionsNotification();
		}

		private void RefreshOpenPositionsNotification()
		{
			// When logged out, the badge is hidden regardless of the count.
			if (!Game.Model.Connection.IsLoggedIn)
			{
				NotificationIcon.Visible = false;
				NotificationCaption.Visible = false;
				return;
			}

			// For example, 150 positions show as 99. Visibility and text are updated only when the
			// capped count differs from the last value shown.
			int count = Mathf.Min(Game.Model.CountOpenPositions(), 99);

			if (count != mOpenPositionsCount)
			{
				NotificationIcon.Visible = count > 0;
				NotificationCaption.Visible = count > 0;
				mOpenPositionsCount = count;
				NotificationCaption.Text = mOpenPositionsCount.ToString();
			}
		}

		protected override void Update()
		{
			base.Update();
			// realtimeSinceStartup is unaffected by time scale, so the refresh interval is about
			// one real second.
			if(mHasOpenPositionsNotification && Time.realtimeSinceStartup - mLastTimeNotificationRefresh > mTimeToRefreshNotification)
			{
				mLastTimeNotificationRefresh = Time.realtimeSinceStartup;
				RefreshOpenPositionsNotification();
			}
		}

		#region IGUIToogleClickable implementation

		public void Toogle (bool toogleState)
		{
			mAll.Toogle(toogleState);
			Caption.Selected = toogleState;
			// IsToggled is read after mAll.Toogle, so it reflects the new state.
			mBack.Visible = IsToggled;

			if (IsToggled)
				Icon.DrawableName = mClickDrawable;
			else
				Icon.DrawableName = mDrawable;
		}
		
		public bool IsToggled 
		{ 
			get 
			{ 
				return mAll.IsToggled; 
			} 
		}
		#endregion
		public void SetEnabled(bool enabled)
		{
			mEnabled = enabled;
			mAll.Enabled = enabled;
			if(mEnabled)
				Alpha = 1;
			else
				Alpha = 0.3f;
		}
	}
}
