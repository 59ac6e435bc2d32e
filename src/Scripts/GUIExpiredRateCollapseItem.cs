/*
 * Shows the rate history around an option's expiry as a graph, plus a caption and five time and
 * rate labels. FillFromRate turns the expired rate into an option, sets the graph's end date and
 * time span, and builds the graph request. When data arrives, FillExpiryRates finds the point
 * nearest expiry. If that point is a second or more away, it inserts the exact expiry rate, then
 * fills the labels outward from the middle one. InnerGraphRequest marks the end rate and the
 * expiry point in red.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIExpiredRateCollapseItem : GUIDataListCollapseItemBase
	{
		GUIListPanel mRates;
		GUIExpiredLabel mCaptionLabel;
		GUIExpiredLabel[] mLabels;
		AppExpiredRatesInnerObject mExpiredRate;
		public GUIExpiredRateCollapseItem (PrivotiaApplicationBase app) 
				: base(app, string.Empty, AppLayoutNames.Unity_Container_Expired_Position_Graph, 
			app.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name, true, true)
		{
			AddChild(mPositionGraph = new GUIContainerGraph(app, AppLayoutNames.Unity_Layout_Open_Positon_Graph, false, true));
			
			mRates = new GUIListPanel(app, AppLayoutNames.Unity_Time_Stamp_Rate_LIST);
			mLabels = new GUIExpiredLabel[5];
			mCaptionLabel = new GUIExpiredLabel(app, string.Empty);
			mCaptionLabel.SetTerm("rate", "time");
			mRates.AddChild(mCaptionLabel);
			
			for( int index = 0 ; index < mLabels.Length ; ++index)
			{
				mLabels[index] = new GUIExpiredLabel(app, string.Empty);
				mRates.AddChild(mLabels[index]);
			}
			
			AddChild(mRates);
			
			mPositionGraph.Streaming = false;
			mPositionGraph.AdjustTime = true;
			mPositionGraph.AddMark = false;
			mPositionGraph.DisplayMultiSelect = false;
			
			// Handlers run in subscription order, so the base DataAvailable runs before
			// FillExpiryRates.
			mPositionGraph.GraphDataNull += ResetRequest;
			mPositionGraph.GraphDataAvailable += DataAvailable;
			mPositionGraph.GraphDataAvailable += FillExpiryRates;
			
			SetGuiToAnimateList();
		}
		
		public void FillFromRate(AppExpiredRatesInnerObject expiredRate)
		{
			if( !expiredRate.IsValid())
			{
				return;
			}
			mExpiredRate = expiredRate;
			
			AppExpiredBinaryOptionData option = new AppExpiredBinaryOptionData(
				expiredRate.endDate, 
				expiredRate.endRate, 
				"binary",
				(int)expiredRate.id.Value,
				expiredRate.loss, 
				expiredRate.profit, 
				expiredRate.startDate 
				);
			mExpiredOption = option;
			mPositionGraph.GraphView.OverrideEndDate = mExpiredOption.endDate;
			mPositionGraph.DisplayTime = mExpiredOption.endDate.Value - mExpiredOption.startDate.Value;
			
			AppAssetIdData assetData = new AppAssetIdData(expiredRate.assetId,expiredRate.assetName,expiredRate.tailDigits);
			AppPlatformAssetData platformAssetData = new AppPlatformAssetData(assetData);
			mRequest = new AppGraphDataRequest(
				option.GameId,
				platformAssetData,
				option,
				"Regular",
				null);
			
		}
		
		/// <summary>
		/// Scans for the point with the smallest millisecond distance to findTime and returns -1
		/// for an invalid rate, no display or no points. With low set, the scan stops at the first
		/// point more than 500 ms after findTime. For an expiry at 12:00:00.000, a point at
		/// 12:00:00.400 is still compared, while one at 12:00:00.600 ends the scan.
		/// </summary>
		int FindClosestIndex( DateTime findTime , GUILineGraphDisplay display , bool low )
		{
			if( !mExpiredRate.IsValid() )
			{
				return -1;
			}
			
			int index = -1;
			long lowest = long.MaxValue;
			GraphPoint point;
			
			if( display == null)
			{
				return -1;
			}
			
			for( int increment = 0 ; increment < display.PointCount ; ++increment)
			{
				GraphPoint inc = display.GetPoint(increment);
				if( low && (findTime + TimeSpan.FromMilliseconds(500)) < inc.Time)
				{
					break;
				}
				long distance = (long)Math.Abs((float)(inc.Time - findTime).TotalMilliseconds);
				if( distance < lowest)
				{
					lowest = distance;
					point = inc;
					index = increment;
				}
			}
			return index;
		}
		
		/// <summary>
		/// Fills labels from middle + dir outward, walking view points from minIndex in the same
		/// direction, and stops when either labels or points run out. findTime is cut to whole
		/// seconds and moved one second on when going forward. For an expiry at 12:00:00.700, later
		/// labels take points from 12:00:01 on and earlier labels take points before 12:00:00. The
		/// XOR keeps points before findTime for dir -1 and points at or after it for dir 1.
		/// </summary>
		void DoDirection( int dir , string rateFormat , int middle , int minIndex , DateTime findTime , GUILineGraphDisplay view)
		{
			if( !mExpiredRate.IsValid())
			{
				return;
			}
			int labelIndex = middle + dir;
			int viewIndex = minIndex;
			findTime = findTime.AddMilliseconds( -findTime.Millisecond);
			if( dir > 0)
			{
				findTime = findTime.AddSeconds(1);
			}
			while ( labelIndex >= 0 && labelIndex < mLabels.Length )
			{
				if( viewIndex < 0 || viewIndex >= view.PointCount)
				{
					return;
				}
				GraphPoint point = view.GetPoint(viewIndex);
				if( (point.Time < findTime) ^ (dir == 1))
				{
					GUIExpiredLabel label = mLabels[labelIndex];
					string time = Game.Model.Time.FormatDateTime(point.Time,Game.Config.ExpiryDateFormat);
					label.Set(
					string.Format(
						rateFormat,
						point.Rate),time
						);
					labelIndex += dir;
				}
				viewIndex += dir;
			}
		}
		
		void FillExpiryRates()
		{
			if( !mExpiredRate.IsValid())
			{
				return;
			}
			
			if( mLabels.Length == 0)
			{
				return;
			}
			
			DateTime expiryDate = mExpiredRate.endDate.Value;
			
			GUILineGraphDisplay display = mPositionGraph.GraphView.Display as GUILineGraphDisplay;
			if( display == null)
			{
				return;
			}
			 
			int index = FindClosestIndex(expiryDate,display,true);
			
			if( index != -1)
			{
				// The inserted point places the expiry itself on the drawn line when no sample
				// lies within a second of it.
				if( Math.Abs((display.GetPoint(index).Time - expiryDate).TotalMilliseconds) >= 1000)
				{
					display.InsertPoint(new GraphPoint( mExpiredRate.endRate.Value, expiryDate ) );
				}
			}
			index = FindClosestIndex(expiryDate,display,false);
			
			if( index == -1)
			{
				return;
			}
			
			GUIGraphView view = mPositionGraph.GraphView;
			
			// With five labels middle is 2, so labels 3 and 4 get later points, labels 1 and 0 get
			// earlier ones, and label 2 shows the expiry rate in a frame.
			int middle = mLabels.Length / 2;
			int tail = 3;
			if( mExpiredRate.tailDigits.HasValue)
			{
				tail = mExpiredRate.tailDigits.Value;
			}
			
			string rateFormat = GameCommon.TailDigitsToFormat(tail);
			
			DoDirection(1,rateFormat,middle,index, expiryDate, display);
			DoDirection(-1,rateFormat,middle,index, expiryDate, display);
			
			GUIExpiredLabel expiryLabel = mLabels[middle];
			string time = Game.Model.Time.FormatDateTime(expiryDate,Game.Config.ExpiryDateFormat);
			expiryLabel.Set(string.Format(rateFormat,mExpiredRate.endRate.Value),time);
			expiryLabel.SetBackground(
				Game.Resources.SpriteSheetCommon.Unity_Expired_Position_Frame.Name,
				true, true);
		}

		protected override void InnerGraphRequest ()
		{
			if( !mExpiredRate.IsValid())
			{
				return;
			}
			mPositionGraph.GraphView.Marks.Clear();
			mPositionGraph.GraphView.Marks.Add( new GUIGraphView.GraphMark(null,mExpiredRate.endRate.Value,null,0f,true,Color.red));
			mPositionGraph.GraphView.Marks.Add( new GUIGraphView.GraphMark(null,mExpiredRate.endDate.Value,
				mExpiredRate.endRate.Value,
				null,0f,true,Color.red));
		}
	}
}
