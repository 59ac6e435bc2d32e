/*
 * Expanded body for an expired binary position: a non-streaming chart of the asset around the
 * option's expiry, and a table of rate/time labels (a caption row plus five). FillFromPosition
 * prepares the chart request, and when the base class opens the row, InnerGraphRequest marks the
 * expiry rate. On graph data, DataAvailable runs first and FillExpiryRates second, in subscription
 * order. FillExpiryRates puts the expiry rate in the middle label, chart points before expiry in
 * the labels before it and points after expiry in the labels after it.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIExpiredCollapseItem : GUIDataListCollapseItemBase
    {
        private GUIListPanel mRates;
        private GUIExpiredLabel[] mLabels;
        private GUIExpiredLabel mCaptionLabel;
        
        public GUIExpiredCollapseItem(PrivotiaApplicationBase app): base(app, string.Empty, AppLayoutNames.Unity_Container_Expired_Position_Graph,
            app.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name, true, true)
        {
            AddChild(mPositionGraph = new GUIContainerGraph(app, AppLayoutNames.Unity_Layout_Open_Positon_Graph,false,true));

            mRates = new GUIListPanel(app, AppLayoutNames.Unity_Time_Stamp_Rate_LIST);

            mLabels = new GUIExpiredLabel[5];

            mCaptionLabel = new GUIExpiredLabel(app, string.Empty);
            mCaptionLabel.SetTerm("rate", "time");
            mRates.AddChild(mCaptionLabel);

            for (int i = 0; i < mLabels.Length; ++i)
            {
                mLabels[i] = new GUIExpiredLabel(app, string.Empty);
                mRates.AddChild(mLabels[i]);
            }

            AddChild(mRates);

            mPositionGraph.Streaming = false;
            mPositionGraph.AdjustTime = true;
            mPositionGraph.AddMark = false;
            mPositionGraph.DisplayMultiSelect = false;                     
               
            // A null graph reply only sets mNullDataRecieved; it neither shows the content nor
            // clears the request.
            mPositionGraph.GraphDataNull += this.ResetRequest;
            mPositionGraph.GraphDataAvailable += this.DataAvailable;
            // Added after DataAvailable, so the multicast delegate calls it second.
            mPositionGraph.GraphDataAvailable += this.FillExpiryRates;

            SetGuiToAnimateList();            
        }

        public void FillFromPosition(AppExpiredBinaryPosition position)
        {
            if (position == null)
            {
                return;
            }

            if (!position.IsValid())
            {
                return;
            }

            // A repeat of the same instance changes nothing; a different id drops cached collapse
            // data before the option checks.
            if (this.mExpiredPosition == position)
            {
                return;
            }

            if (mExpiredPosition != null)
            {
                if (mExpiredPosition.id != position.id)
                {
                    CollapseData = null;
                }
            }

            AppExpiredBinaryOptionData option = position.ExpiredOption as AppExpiredBinaryOptionData;
            if (option == null)
            {
                return;
            }

            if (!option.endDate.HasValue ||
                !position.dateTimestamp.HasValue)
            {
                return;
            }

            mExpiredOption = option;
            mExpiredPosition = position;

            mPositionGraph.GraphView.OverrideEndDate = GameCommon.UnixTimeStampToDateTime(mExpiredOption.endDateTimestamp.Value);
            mPositionGraph.DisplayTime = GameCommon.UnixTimeStampToDateTime(mExpiredOption.endDateTimestamp.Value) -
                GameCommon.UnixTimeStampToDateTime(mExpiredPosition.dateTimestamp.Value);

			// The asset is built from the position's own asset data rather than looked up through
			// a model.
			AppPlatformAssetData asset = new AppPlatformAssetData(position.assetId.data);

			mRequest = new AppGraphDataRequest(option.GameId, asset, option, "Regular");
        }

        /// <summary>
        /// Linear scan for the point with the smallest absolute time difference; returns its index,
        /// or -1 for a null display or no points. With low set, the scan stops at the first point
        /// more than 500 ms after findTime, so no later point is considered.
        /// </summary>
        private int FindClosestIndex(DateTime findTime, GUILineGraphDisplay display, bool low)
        {
            int retVal = -1;
            long minValue = long.MaxValue;

            if (display == null)
            {
                return -1;
            }

            for (int i = 0; i < display.PointCount; ++i)
            {
                GraphPoint animeTime = display.GetPoint(i);

                if (low)
                {
                    if (findTime.Add(TimeSpan.FromMilliseconds(500)) < animeTime.Time)
                    {
                        break;
                    }
                }

                long minValueIter = (long)Math.Abs((findTime - animeTime.Time).TotalMilliseconds);

                if (minValueIter < minValue)
                {
                    minValue = minValueIter;
                    retVal = i;
                }

            }

            return retVal;
        }

        /// <summary>
        /// Fills labels outward from middle (dir 1 toward the end of mLabels, -1 toward the start),
        /// walking graph points from minIndex in the same direction. findTime is cut to a whole
        /// second, plus one second when going forward. Forward takes points at or after that bound
        /// and backward takes points before it, skipping others. For example, with an expiry of
        /// 12:00:00.400, backward takes points before 12:00:00 and forward takes those from
        /// 12:00:01, so the expiry point itself is in neither.
        /// </summary>
        private void DoDirection(int dir, string rateFormat, int middle, int minIndex, DateTime findTime, GUILineGraphDisplay view)
        {
            int labelIter = middle + dir;
            int curIndex = minIndex;
            findTime = findTime.AddMilliseconds(-findTime.Millisecond);

            if (dir > 0)
            {
                findTime = findTime.AddSeconds(1.0);
            }
            while (labelIter >= 0 && labelIter < mLabels.Length)
            {
                if (curIndex < 0 || curIndex >= view.PointCount)
                {
                    return;
                }

                GraphPoint aPoint = view.GetPoint(curIndex);

                // Parsed as (aPoint.Time < findTime) ^ (dir == 1), because < and == bind tighter
                // than ^.
                if (aPoint.Time < findTime ^ dir == 1)
                {
                    var l = mLabels[labelIter];
                    var time = Game.Model.Time.FormatDateTime(aPoint.Time, Game.Config.ExpiryDateFormat);
                    l.Set(String.Format(rateFormat, aPoint.Rate), time);
                    labelIter += dir;
                }

                // Advances even past skipped points; the loop ends when the labels on this side
                // are filled or the points run out.
                curIndex += dir;

            }
        }

        private void FillExpiryRates()
        {
            if (mLabels.Length == 0)
            {
                return;
            }

			DateTime findTime = GameCommon.UnixTimeStampToDateTime(mExpiredPosition.optionId.endDateTimestamp.Value);

            GUILineGraphDisplay display = mPositionGraph.GraphView.Display as GUILineGraphDisplay;
            if (display == null)
            {
                return;
            }

            // If the nearest point up to half a second past expiry is a second or more away, the
            // option's end rate is inserted as a point at expiry, so the middle row has a matching
            // chart point.
            int gotIndex = FindClosestIndex(findTime, display, true);
            if (gotIndex != -1)
            {
                if (Math.Abs((display.GetPoint(gotIndex).Time - findTime).TotalMilliseconds) >= 1000)
                {
                    if (mExpiredPosition.ExpiredOption != null)
                    {
                        decimal? endRate = mExpiredPosition.ExpiredOption.GetEndRate();
                        if (endRate.HasValue)
                        {
                            display.InsertPoint(new GraphPoint(endRate.Value, findTime));
                        }
                    }
                }
            }

            // Search again without the cut-off; after an insert, this finds the zero-distance
            // point at expiry.
            int startIndex = FindClosestIndex(findTime, display, false);
            if (startIndex == -1)
            {
                return;
            }

            // Middle slot: 5 / 2 = 2, which leaves labels 0–1 for earlier points and 3–4 for later
            // ones.
            int startLabelIter = mLabels.Length / 2;

            // Rates are formatted with 3 tail digits when the asset gives none.
            int tailDigits = 3;
            if (mExpiredPosition.assetId.data.tailDigits.HasValue)
            {
                tailDigits = mExpiredPosition.assetId.data.tailDigits.Value;
            }
            string rateFormat = GameCommon.TailDigitsToFormat(tailDigits);
            DoDirection(1, rateFormat, startLabelIter, startIndex, findTime, display);
            DoDirection(-1, rateFormat, startLabelIter, startIndex, findTime, display);

            var theLabel = mLabels[startLabelIter];
            var label = Game.Model.Time.FormatDateTime(findTime, Game.Config.ExpiryDateFormat);
            // The middle row shows the option's recorded end rate, framed, whatever the nearest
            // point's rate is.
            theLabel.Set(String.Format(rateFormat,mExpiredPosition.optionId.endRate.Value), label);
            theLabel.SetBackground(Game.Resources.SpriteSheetCommon.Unity_Expired_Position_Frame.Name, true, true);
        }

        /// <summary>
        /// Called by the base class when the row opens with a pending request; rebuilds the marks
        /// so they match the current position. Both marks are red. The second is placed at the
        /// expiry time as well as the rate, and is added only when that time is known.
        /// </summary>
        protected override void InnerGraphRequest()
        {
            mPositionGraph.GraphView.Marks.Clear();
            if (mExpiredPosition.optionId.endRate.HasValue)
            {
                mPositionGraph.GraphView.Marks.Add(new GUIGraphView.GraphMark(null, mExpiredPosition.optionId.endRate.Value, null, 0.0f, true, Color.red));
				if (mExpiredPosition.optionId.endDateTimestamp.HasValue)
                {
					mPositionGraph.GraphView.Marks.Add(new GUIGraphView.GraphMark(null, GameCommon.UnixTimeStampToDateTime(mExpiredPosition.optionId.endDateTimestamp.Value),
						mExpiredPosition.optionId.endRate.Value, null, 0.0f, true, Color.red));
                }
            }
        }
    }
}
