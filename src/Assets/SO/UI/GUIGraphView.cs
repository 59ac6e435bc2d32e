/*
 * Shows a rate graph for the current asset. Drawing and data storage are handed to a pluggable
 * GUIGraphDisplay, while the view keeps the time window, the visible rate range and a list of
 * labelled marks. A display registers itself through SetParent and then receives layout, new
 * points and refresh calls. Non-live graphs pin the view's clock (UTCNow) to the time of the
 * latest data, so the window follows the data instead of the wall clock. Marks subscribe to their
 * asset's updates to keep their labels current. One mark can drag another's label to its own
 * height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIGraphView : GUIAssetViewBase
	{
		/// <summary>
		/// A labelled marker on the graph: vertical when built with a fixed time, horizontal when
		/// built with only a rate. Its label tracks the live rate of its asset.
		/// </summary>
		public class GraphMark
		{
			private GraphMark mFollowMark;
			
			private decimal? overridePositionRate;
			private bool mUpdated;

			private GameStreamingAsset mAsset;

			/// <summary>
			/// The label starts at 0 and switches to the asset's current rate when one exists. The
			/// subscription to AssetUpdated lasts until Unhook is called.
			/// </summary>
			public GraphMark(GameStreamingAsset asset, DateTime fixedTime, decimal fixedRate, GUIRateLabel label, float viewPosition,bool hasLine, Color lineColor)
			{
				Vertical = true;
				JumpToRate = true;
				FixedTime = fixedTime;
				FixedRate = fixedRate;
				AssetStream = asset;
				ViewPosition = viewPosition;
				Label = label;
				HasLine = hasLine;
				LineColor = lineColor;
				mAsset = asset;
				
				if (Label != null)
				{
					Label.SetCurrency(0);
				}
				
				if (asset != null)
				{
					asset.AssetUpdated += updated;
					if(asset.CurrentRate != null && Label != null)
					{
						Label.SetCurrency(asset.CurrentRate.Value);
					}
				}

				SizeLabel();
			}
			
			public GraphMark(GameStreamingAsset asset, decimal fixedRate, GUIRateLabel label, float viewPosition,bool hasLine, Color lineColor)
			{
				Vertical = false;
				JumpToRate = true;
				FixedRate = fixedRate;
				AssetStream = asset;
				ViewPosition = viewPosition;
				Label = label;
				HasLine = hasLine;
				LineColor = lineColor;
				mAsset = asset;
				
				if (Label != null)
				{
					Label.SetCurrency(0);
				}
				
				if (asset != null)
				{
					asset.AssetUpdated += updated;
					if(asset.CurrentRate != null && Label != null)
					{
						Label.SetCurrency(asset.CurrentRate.Value);
					}
				}
				
				SizeLabel();
			}
			
			/// <summary>
			/// Detaches from the asset event; without it the asset keeps calling and referencing
			/// this mark.
			/// </summary>
			public void Unhook()
			{
				if (mAsset != null)
				{
					mAsset.AssetUpdated -= updated;
				}
			}
			
			/// <summary>
			/// The assigned mark follows this one: it is aligned at once and again on every update
			/// of this mark's asset.
			/// </summary>
			public GraphMark FollowMark
			{
				get { return mFollowMark;}
				set
				{
					mFollowMark = value;
					if (FollowMark != null)
					{
						FollowMark.Follow(this);
					}
				}
			}
			
			/// <summary>
			/// Measures the text with two extra characters of slack, then resizes the label while
			/// keeping its x and vertical centre.
			/// </summary>
			public void SizeLabel()
			{
				if (Label != null)
				{
					Vector2 size = Label.MessureText(Label.Text+"##");
					
					Rect pos = new Rect(Label.Position.x,0,size.x+0, size.y);
					pos.center = new Vector2(pos.center.x, Label.Position.center.y);
					
					Label.Position = pos;
				}
			}
			
			/// <summary>
			/// Moves this mark's label to the other label's vertical centre, keeping its own x, and
			/// stores the other mark's rate as this mark's position rate.
			/// </summary>
			public void Follow(GraphMark mark)
			{
				if (Label != null && mark.Label != null)
				{
					Vector2 newCenter = mark.Label.Position.center;
					newCenter.x = Label.Position.center.x;
					
					Rect newPos = Label.Position;
					newPos.center = newCenter;
					
					Label.Position = newPos;
					
					overridePositionRate = mark.GetRate();
				}
			}
			
			public void End()
			{
				Label = null;
			}
			
			private void updated(object sender, GameAssetData.AssetChangeEventArgs args)
			{
				mUpdated = true;
				
				if (Label != null)
				{
					Label.SetCurrency(args.Rate);
					SizeLabel();
				}
				
				if (FollowMark != null)
				{
					FollowMark.Follow(this);
				}
			}

			public decimal GetRate()
			{
				// The rate copied from a followed mark wins only until this mark's own asset first
				// updates. After that the live rate is used, with FixedRate as the fallback when
				// the asset has no rate.
				if (overridePositionRate != null && mUpdated == false)
				{
					return overridePositionRate.Value;
				}
				
				decimal val = FixedRate;
				
				if (AssetStream != null)
				{
					if(AssetStream.CurrentRate != null)
					{
						val = AssetStream.CurrentRate.Value;
					}
				}

				return val;
			}
			
			public bool Vertical {get;set;}
			public bool JumpToRate {get;set;}
			
			public decimal FixedRate { get; private set;}
			public DateTime FixedTime {get;private set;}
			public GUIRateLabel Label{get;private set;}
			
			public GameStreamingAsset AssetStream {get;private set;}
			
			public float ViewPosition {get; private set;}
			public bool HasLine {get; private set;}
			public Color LineColor {get;private set;}
		}

		private decimal? mMinViewRate;
		private decimal? mMaxViewRate;
		public VerticalGraphMark VerticalMark {get;set;}
		public TimeSpan GraphDensity {get;set;}
		
		public bool LiveGraph {get;set;}

		/// <summary>
		/// A view holds one display through mMyDisplay.
		/// </summary>
		public abstract class GUIGraphDisplay
		{
			protected GUIGraphView Parent {get;private set;}

		    public abstract void Refresh();
			public abstract void SetGraphData(AppGraphDataBase data);
			public abstract void DrawGraph(Rect Destination);
			public abstract void OnLayout(Rect Destination);
			public abstract void AssetUpdated(GraphPoint point);
			public abstract void Clear();
			
			/// <summary>
			/// Clears the old parent's reference before registering with the new parent, then lets
			/// subclasses react through OnParentChange.
			/// </summary>
			public void SetParent(GUIGraphView parent)
			{
			    if (Parent != null)
			    {
			        Parent.mMyDisplay = null;
			    }
				Parent = parent;
				Parent.mMyDisplay = this;
				
				OnParentChange();
			}
			
			protected virtual void OnParentChange()
			{
			}

			/// <summary>
			/// Lets a display pin the parent's clock to a given UTC time.
			/// </summary>
			protected void SetUTCNow(DateTime utcTime)
			{
				Parent.UTCNow = utcTime;
			}
		}
		public bool AutoAdjustViewRate{get;set;}
	
		private GUIGraphDisplay mMyDisplay;
		/// <summary>
		/// Defaults: 30-second point density, automatic view-range adjustment, and an empty mark
		/// list.
		/// </summary>
		public GUIGraphView (PrivotiaApplicationBase app, string name) : base(name,app)
		{
			Marks = new List<GraphMark>();
			GraphDensity = TimeSpan.FromSeconds(30);
			
			AutoAdjustViewRate = true;
			VerticalMark = new VerticalGraphMark();
		}


		
		public GUIGraphDisplay Display{
			get{ return mMyDisplay;}
			set{ SetDisplay(value);}
		}
		
		private void RefreshDisplay()
		{
			if (mMyDisplay != null)
			{
				mMyDisplay.Refresh();
			}
		}
		
		/// <summary>
		/// The display is attached before layout so that its OnLayout already sees its parent.
		/// </summary>
		public void SetDisplay(GUIGraphDisplay display)
		{
			display.SetParent(this);
			display.OnLayout(Position);
		}
		
		protected override void OnGUI ()
		{
			if (mMyDisplay != null)
			{
				mMyDisplay.DrawGraph(Position);
			}
			
			// Only horizontal marks whose label has not been dropped by End are drawn here.
			foreach (GraphMark mark in Marks)
			{
				if (mark.Label != null && mark.Vertical == false)
				{
					mark.Label.DoGUI();
				}
			}
		}
		
		public DateTime EndDate
		{
			get 
			{ 
				if (OverrideEndDate == null)
				{
					return UTCNow;
				}
				else
				{
					return OverrideEndDate.Value;
				}
			}
		}
		
		private DateTime? mOverrideUtcNow;
		/// <summary>
		/// Returns the pinned time when one is set, otherwise the model's live UTC time.
		/// </summary>
		protected DateTime UTCNow {
			get {
				if(mOverrideUtcNow != null)
				{
					return mOverrideUtcNow.Value;
				}
				else
				{
					return Game.Model.Time.UtcNow;
				}
			}
			set {
				mOverrideUtcNow = value;
			}
		}
		
		public List<GraphMark> Marks {get;private set;}
		private DateTime? mOverrideEndDate;
		
		private TimeSpan mDisplayTime;
		private DateTime? mStartTime;
		
		public DateTime? OverrideEndDate
		{
			get
			{
				return mOverrideEndDate;
			}
			set
			{
				mOverrideEndDate = value;
				// Changes to the time window (end date, display time, start time) trigger a
				// display refresh.
				RefreshDisplay();
			}
		}
		
		
		public TimeSpan DisplayTime{
			get{ return mDisplayTime;}
			set{ mDisplayTime = value;
				RefreshDisplay();
			}
		}
		
		public DateTime? StartTime{
			get { return mStartTime;}
			set
			{
				mStartTime = value;
				RefreshDisplay();
			}
		}

        public override string GUIType
        {
            get { return "GraphView"; }
        }
		
		private DateTime? mDataTime;
		/// <summary>
		/// Drops the pinned clock and data time so UTCNow follows the model again, then clears the
		/// display.
		/// </summary>
		public void Clear ()
		{
			mDataTime = null;
			mOverrideUtcNow = null;
			
			if (mMyDisplay != null)
			{
				mMyDisplay.Clear();
			}
		}
		
		
		public void AddPoint(GraphPoint p)
		{
			if (mMyDisplay != null)
			{
				mMyDisplay.AssetUpdated(p);
			}
		}
		
		public void SetGraphData(AppGraphDataBase data)
		{
			if (mMyDisplay != null)
			{
				mMyDisplay.SetGraphData(data);
				
				
				// Non-live graphs pin the clock to the last data point. An exception while reading
				// the data is ignored and leaves the earlier data time in place.
				if (LiveGraph == false)
				{
					try
					{
						if(data.HasData())
						{
							mDataTime = data.LastPoint().Time;
						}
					}
					catch(Exception)
					{
					}

					if (mDataTime != null)
					{
						mOverrideUtcNow = mDataTime.Value;
					}
				}
			}
		}
		
		public void AddPoint(decimal rate, DateTime updated)
		{
			GraphPoint p = new GraphPoint(rate,updated);
			AddPoint(p);
		}
		
		/// <summary>
		/// When no max is set, the asset's max is used (0 without an asset). When one is set and
		/// auto-adjust is on with a range-set asset, the larger of the two wins: a set 100 with an
		/// asset max of 120 gives 120, and with 90 gives 100.
		/// </summary>
		public decimal MaxViewRate 
		{
			get
			{
				if (mMaxViewRate == null)
				{
					//this is in case they ARENT set
					return (decimal)mMaxVal;
				}
				else
				{
					if (AutoAdjustViewRate && CurrentAsset != null && CurrentAsset.IsRangeSet)
					{
						return Math.Max((decimal)mMaxVal, mMaxViewRate.Value);
					}
					else
					{
						return mMaxViewRate.Value;
					}
				}
			}
			
			set
			{
				mMaxViewRate = value;
			}
		}
		
		/// <summary>
		/// Mirrors MaxViewRate: the smaller of the set value and the asset minimum wins under
		/// auto-adjust.
		/// </summary>
		public decimal MinViewRate
		{
			get
			{
				if (mMinViewRate == null)
				{
					return (decimal)mMinVal;
				}
				else
				{
					if (AutoAdjustViewRate && CurrentAsset != null && CurrentAsset.IsRangeSet)
					{
						return Math.Min((decimal)mMinVal, mMinViewRate.Value);
					}
					else
					{
						return mMinViewRate.Value;
					}
				}
			}
			
			set
			{
				mMinViewRate = value;
			}
		}
		protected override void OnUpdated (GameAssetData.AssetChangeEventArgs point)
		{
			// Non-live graphs move the clock to the point's time first, so the check below passes
			// for that point. Otherwise, points older than UTCNow are dropped.
			if (LiveGraph == false)
			{
				mOverrideUtcNow = point.UpdateTime;
			}
			
			if (point.UpdateTime >= UTCNow)
			{
				AddPoint(point.Rate, point.UpdateTime);
			}
		}
		
		private float mMinVal
		{
			get
			{
				if (CurrentAsset == null)
				{
					return 0;
				}

				return CurrentAsset.MinValue;
			}
		}
		
		
		private float mMaxVal
		{
			get
			{
				if (CurrentAsset == null)
				{
					return 0;
				}

				return CurrentAsset.MaxValue;
			}
		}
		
		
		/// <summary>
		/// Feeds the new asset's current rate as a point, stamped with the last data time when
		/// known and otherwise with the model's current time.
		/// </summary>
		protected override void OnAssetChange ()
		{
			if (CurrentAsset != null)
			{
				decimal? rate = CurrentAsset.CurrentRate;
				
				if (rate != null)
				{
					DateTime time = Game.Model.Time.UtcNow;

					if (mDataTime != null)
					{
						time = mDataTime.Value;
					}
												
					OnUpdated(new GameAssetData.AssetChangeEventArgs(time,rate.Value));
				}
			}
		}

		
		/// <summary>
		/// Passes the new layout to the display and resizes every mark label.
		/// </summary>
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			
			if (mMyDisplay != null)
			{
				mMyDisplay.OnLayout(newPosition);
			}
			
			foreach(GraphMark mark in Marks)
			{
				mark.SizeLabel();
			}
		}
	}
}
