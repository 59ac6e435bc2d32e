/*
 * Shows one expired binary position as a row: id, asset icon and name, strike and end rates, call
 * or put arrow, open and expiry times, investment, payout and status, plus a chart button.
 * FillFromExpiredPosition fills these and then decides whether the chart can be opened. The tap is
 * enabled only for non-canceled positions whose expiry lies at least three minutes and at most
 * seven days in the past. When ParentList is set, every fill that reaches the end asks the list to
 * open this row's collapse.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIExpiredPositionListItem : GUIDataListItemBase, IScrollListCollapseable
	{
		GUILabel mPositionId;
		GUIImage mAssetIcon;
		GUIRateLabel mStrikeRate;
		GUIRateLabel mEndRate;
		GUILabel mLabelAssetName;
		GUIImage mCallPut;
		GUILabel mPositionTime;
		GUILabel mExpiryTime;
		GUILabel mInvestment;
		GUILabel mPayout;
		GUILabel mStatus;
		GUIImage mChart;
		AppExpiredBinaryPosition mPosition;
		bool mExpiryChartAvailable = true;
		
		public GUIExpiredPositionListItem (PrivotiaApplicationBase app) : 
			base(app,string.Empty, 
				AppLayoutNames.Unity_Layout_Expiry_Positon_Expired_Position,
			app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line_closed.Name,
			app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line.Name,true,false)
		{
			DefaultMatcher = new GameProportionalStrechLayoutMatcher();
			
			GameFontInfo font = app.Resources.ExpiredPositionItemFont;
			// The tap button uses the chart's layout name, so its area matches the chart image
			// added last.
			AddChild(mTap = new GUIButton(app,AppLayoutNames.Unity_Layout_Binary_Positon_Chart,null));
			mTap.TapOnly = true;
			AddChild(mPositionId = new GUILabel(app,AppLayoutNames.Unity_Label_Position,string.Empty,font));
			mPositionId.Alignment = TextAnchor.MiddleCenter;
			
			AddChild(mAssetIcon = new GUIImage(app,AppLayoutNames.Unity_Layout_Binary_Positon_Asset,null, true));
			AddChild(mStrikeRate = new GUIRateLabel(app,AppLayoutNames.Unity_Label_Strike_Rate,string.Empty, font, font.Size));
			mStrikeRate.OverrideMatcher = new GameStretchMatcher();
			AddChild(mEndRate = new GUIRateLabel(app,AppLayoutNames.Unity_Label_Option_Rate,string.Empty,font, font.Size));
			mEndRate.OverrideMatcher = new GameStretchMatcher();
			mEndRate.Alignment = TextAnchor.MiddleCenter;

			AddChild(mLabelAssetName = new GUILabel(app,AppLayoutNames.Unity_Label_Call_Put,string.Empty,font));
			mLabelAssetName.Truncate = true;
			mLabelAssetName.TruncateAmount = 8;
			mLabelAssetName.Alignment = TextAnchor.MiddleCenter;
			mLabelAssetName.TextClip = true;
			
			AddChild(mCallPut = new GUIImage(app,AppLayoutNames.Unity_Layout_Binary_Positon_Arrow,null));
	
			AddChild(mPositionTime = new GUILabel(app,AppLayoutNames.Unity_Label_Time,string.Empty,font));
			mPositionTime.Alignment = TextAnchor.MiddleCenter;
			AddChild(mExpiryTime = new GUILabel(app,AppLayoutNames.Unity_Label_Expiration,string.Empty,font));
			mExpiryTime.Alignment = TextAnchor.MiddleCenter;
			AddChild(mInvestment = new GUILabel(app,AppLayoutNames.Unity_Label_Investment,string.Empty,font));
			mInvestment.Alignment = TextAnchor.MiddleCenter;	
			AddChild(mPayout = new GUILabel(app,AppLayoutNames.Unity_Label_Payout,string.Empty,font));
			AddChild(mStatus = new GUILabel(app,AppLayoutNames.Unity_Label_Result,string.Empty,font));
			mPayout.Alignment = TextAnchor.MiddleCenter;
			AddChild(mChart = new GUIImage(app,AppLayoutNames.Unity_Layout_Binary_Positon_Chart,
				app.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Detailed.Name));
			
			mTap.OnClick += selected;
		}
		
		public GUIScrollList ParentList { get;set; }
		
		/// <summary>
		/// Uses the position background for both the normal and selected states, so selection no
		/// longer changes the row's background.
		/// </summary>
		public void DeclareAsMainView()
		{
			mBackgroundName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name;
			mBackgroundNameSelected = mBackgroundName;
			Background.DrawableName = mBackgroundName;
		}
		
		public void FillFromExpiredPosition( AppExpiredBinaryPosition position )
		{
			
			// An invalid position leaves the row and mPosition unchanged, so values from an
			// earlier fill stay on screen.
			if( !position.IsValid())
			{
				return;
			}
			
			mPosition = position;
			
			mPositionId.Text = position.id.Value.ToString();
			
			// Both rate labels share the asset's tail digits and fall back to 3 when the asset
			// data carries none.
			if( mPosition.assetId.data.tailDigits.HasValue)
			{
				mStrikeRate.TailDigits = mPosition.assetId.data.tailDigits.Value;
				mEndRate.TailDigits = mPosition.assetId.data.tailDigits.Value;
			}
			else
			{
				mStrikeRate.TailDigits = 3;
				mEndRate.TailDigits = 3;
			}
				
			mStrikeRate.SetCurrency( position.rate.Value , false);
			mEndRate.SetCurrency( position.optionId.endRate.Value , false);
			
			// Only the exact string "put" gets the down arrow; any other value, including a
			// different letter case, shows the up arrow.
			if( position.position == "put")
			{
				mCallPut.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_Down.Name;
			}
			else
			{
				mCallPut.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_UP.Name;	
			}
			
			Alpha = 1;
			DateTime time = GameCommon.UnixTimeStampToDateTime(position.dateTimestamp.Value);
			mPositionTime.Text = Game.Model.Time.FormatDateTime(time, Game.Config.SplitSimpleDateWithSecondsFormat);
			
			DateTime expiry = mPosition.optionId.endDate.Value;
			string dateString1 = Game.Model.Time.FormatDateTime(expiry, Game.Config.SplitSimpleDateWithSecondsFormat);
			mExpiryTime.Text = dateString1;
			
			mInvestment.Text = Game.Model.FormatCurrency(position.amount.Value);
			decimal payout = mPosition.payout.Value;
			mPayout.Text = Game.Model.FormatCurrency(payout);
			
			mStatus.SetResourceText(mPosition.status);
			
			AppPlatformAssetData platformAssetData = Game.Model.GetAssetById(mPosition.assetId.data.id.Value);
			// For an asset unknown to the model, the fill stops here and leaves the name, icon,
			// chart state and collapse from earlier fills in place.
			if( platformAssetData == null)
			{
				return;
			}
			
			mLabelAssetName.SetResourceText(platformAssetData.name);
			mAssetIcon.DrawableName = Game.Model.GetAssetDrawable(mPosition.assetId.data.id.Value,0,"assetIcon");
			
			mExpiryChartAvailable = true;
			
			// For an expiry at 12:00 UTC, the chart is available from 12:03 until 12:00 seven days
			// later. At 12:02 the first check disables it, and later than seven days the second
			// one does.
			DateTime expiryDateTime = GameCommon.UnixTimeStampToDateTime(mPosition.optionId.endDateTimestamp.Value);
			if(expiryDateTime + TimeSpan.FromMinutes(3) > Game.Model.Time.UtcNow)
			{
				mExpiryChartAvailable = false;
			}
			
			if(expiryDateTime + TimeSpan.FromDays(7) < Game.Model.Time.UtcNow)
			{
				mExpiryChartAvailable = false;
			}			
			
			if( position.status == "canceled")
			{
				mExpiryChartAvailable = false;
			}
			
			if( mExpiryChartAvailable)
			{
				mChart.Alpha = 1;
				mTap.Enabled = true;
			}
			else
			{
				// An unavailable chart is dimmed to 30% opacity and its tap is disabled.
				mChart.Alpha = 0.3f;
				mTap.Enabled = false;
			}
			
			if( ParentList != null )
			{
				ParentList.SetCollapseOpen(this);
			}
		}		

		#region IScrollListCollapseable implementation
		
		/// <summary>
		/// Both collapse callbacks do nothing here, while CollapseData reads and writes the base
		/// class's value through the explicit interface.
		/// </summary>
		public float CollapseStart (bool open)
		{
			return 0;
		}
		
		public void CollapseEnd (bool open)
		{
			
		}
		
		object IScrollListCollapseable.CollapseData 
		{
			get 
			{
				return base.CollapseData;
			}
			set 
			{
				base.CollapseData = value;
			}
		}
		#endregion
	}
}
