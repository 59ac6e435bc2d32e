/*
 * Abstract base for an asset's live data. Subclasses supply identity, current rate, value range
 * and readiness, and push rate changes to subscribers through the AssetUpdated event. OnStart and
 * OnEnd bracket the subscription, and Update is called repeatedly to deliver pending changes.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public abstract class GameAssetData 
	{
		public event EventHandler<AssetChangeEventArgs> AssetUpdated;
		
		public int MinExpiryTime {
			get;
			set;
		}
		
		public bool Taken {
			get;
			set;
		}
		
		public virtual void OnStart()
		{
		}
		
		public virtual void OnEnd()
		{
		}
		
		public abstract void ApplyHistory (List<GraphPoint> history);

		public abstract bool IsActive(DateTime utcdate);
		
		/// <summary>
		/// Raises AssetUpdated with this asset as sender and does nothing when no handler is
		/// attached.
		/// </summary>
		protected void RaiseUpdate(AssetChangeEventArgs eventArgs)
		{
			if(AssetUpdated != null)
			{
				AssetUpdated(this, eventArgs);
			}
		}
		
		/// <summary>
		/// Drops every subscriber at once, so later RaiseUpdate calls reach no one.
		/// </summary>
		protected void clearRaiseUpdate()
		{
			AssetUpdated = null;
		}
		
		public class AssetChangeEventArgs : EventArgs
		{
			private DateTime mUpdateTime;
			private decimal mRate;
			
			public AssetChangeEventArgs(DateTime time, decimal rate)
			{
				mRate = rate;
				mUpdateTime = time;
			}
			
			public DateTime UpdateTime
			{
				get {return mUpdateTime;}
			}
			
			public decimal Rate
			{
				get{ return mRate; }
			}
		}

		public abstract decimal? CurrentRate {get; }
		public abstract void Update();
		
		public abstract string AssetId {get; }
		public abstract string OptionId{get;}
		public abstract int AssetIntId{get;}
		public abstract string AssetName {get;}
		public abstract string DrawableName {get;}

		public abstract float MinValue {get;}
		public abstract bool IsReady{get;}
		public abstract float MaxValue {get;}
		public abstract bool IsRangeSet{get;}
	}
	
}
