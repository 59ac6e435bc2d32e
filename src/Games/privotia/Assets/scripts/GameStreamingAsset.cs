/*
 * Streams live rates for one asset to chart subscribers. After OnStart registers the asset with
 * its manager, AddPoint queues each incoming rate in mAcummilted and widens the observed min and
 * max. Update and ApplyHistory later raise the queued points as AssetUpdated events.
 * GameStreamAssetEntry is the concrete kind and takes its identity from a GameAssetInfo.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{

	public class GameStreamAssetEntry : GameStreamingAsset
	{
		private GameAssetInfo mInfo;
		
		public GameStreamAssetEntry (GameAssetInfo info, GameStreamingAssetManager manager) : base (manager)
		{
			mInfo = info;
			TagName = mInfo.TagName;
		}
		
		public override GameStreamingAsset CreateClone(GameStreamingAssetManager manager)
		{
			return new GameStreamAssetEntry(mInfo, manager);
		}

		public override string OptionId {
			get {
				return mInfo.ID;
			}
		}
		
		public override int AssetIntId {
			get {
				return mInfo.IntID;
			}
		}
		
		public override bool IsActive (DateTime utcdate)
		{
			return true;
		}

		public override string AssetId {
			get { return mInfo.ID; }
		}

		public override string AssetName {
			get { return mInfo.PresentableName; }
		}

		public override string DrawableName {
			get { return mInfo.DrawableName; }
		}
	}
	
	public abstract class GameStreamingAsset : GameAssetData
	{
		private GameStreamingAssetManager mManager;
		private decimal mCurrentRate;
		private decimal? mPrevRate;
		private bool	mStarted 	= false;
		/// <summary>
		/// True only between an OnStart that has a manager and the next OnEnd; outside that window
		/// AddPoint drops points and OnEnd does nothing.
		/// </summary>
		private bool	mSigned		= false;
	
		public abstract GameStreamingAsset CreateClone(GameStreamingAssetManager manager);
		
		#region normalizedGraphData

		/// <summary>
		/// Opposite infinities mean no rate has been seen yet, and they let the first DoMinMax call
		/// set both bounds.
		/// </summary>
		private float mMinValue		= float.PositiveInfinity;
		private float mMaxValue		= float.NegativeInfinity;
		
		private ConcurrentQueue<GraphPoint> mAcummilted = new ConcurrentQueue<GraphPoint>();
		#endregion

		public GameStreamingAsset ()
		{
			mManager = null;
		}

		public GameStreamingAsset (GameStreamingAssetManager manager)
		{
			mManager = manager;
		}
		
		protected ICurrentRate mRateUpdated { get; private set; }
		
		/// <summary>
		/// The manager keeps only weak references, so an abandoned asset can be collected; this
		/// finalizer then unregisters it if OnEnd never ran.
		/// </summary>
		~GameStreamingAsset()
		{
			if(mSigned)
				OnEnd();
		}
		
		public string TagName { get ; protected set; }

		public PrivotiaApplicationBase Game 
		{
			get {
				return mManager.Game;
			}
		}
		
		public override decimal? CurrentRate 
		{
			get {
				if(mRateUpdated == null)
					return null;
				return mRateUpdated.CurrentRate;
			}
		}

		/// <summary>
		/// Gives the direction of the last change: 1 up, -1 down, 0 flat. mCurrentRate starts at 0,
		/// so the first point makes mPrevRate 0 and any positive rate gives 1; for example, 1.10
		/// followed by 1.12 also gives 1.
		/// </summary>
		public int GetLastRateStatus()
		{
			if(mPrevRate == null)
			{
				return 0;	
			}

			if(mPrevRate < mCurrentRate)
			{
				return 1;
			}

			if(mPrevRate > mCurrentRate)
			{
				return -1;
			}
			
			return 0;
		}
		
		public override void ApplyHistory(List<GraphPoint> history)
		{
			if(history != null)
			{
				GraphPoint lastPoint = new GraphPoint();
				// The first queued live point is held back so the history is raised first; that
				// point and every later queued point follow, which keeps time order.
				bool stopped_on_next = mAcummilted.TryDequeue(out lastPoint);
			
				for (int i = 0; i < history.Count; i++) 
				{
					GraphPoint point = history[i];
					DoMinMax(point.Rate);
					Raise(point);
				}
				
				if(stopped_on_next)
				{
					do
					{
						Raise(lastPoint);	
					} while(mAcummilted.TryDequeue(out lastPoint));
				}
			}
			
			mStarted = true;
		}
		
		public override void OnStart()
		{
			base.OnStart();
			
			if(mManager != null)
			{
				mSigned = true;
				mRateUpdated = mManager.AddListener(this);
			}
		}
		
		public void AddPoint (decimal rate, DateTime t)
		{
			if(!mSigned)
				return;
			
			mPrevRate = mCurrentRate;
			mCurrentRate = rate;
			DoMinMax(rate);
			mAcummilted.Enqueue(new GraphPoint(rate, t));
		}

		private void Raise(GraphPoint point)
		{
			RaiseUpdate(new AssetChangeEventArgs(point.Time, point.Rate));	
		}
		
		private void DoMinMax(decimal rate)
		{
			if((float)rate < mMinValue)
			{
				mMinValue = (float)rate;
			}
			
			if((float)rate > mMaxValue)
			{
				mMaxValue = (float)rate;
			}
		}
		
		public override void OnEnd()
		{
			if(mSigned)
			{
				clearRaiseUpdate();
				if(mManager != null)
					mManager.RemoveListener(this);
			}
			mSigned = false;
		}
		
		public override void Update ()
		{
			// Raises at most 11 points per call, because the loop breaks once the counter drops
			// below zero; a burst is therefore spread over several frames.
			int maxCount = 10;
			while(mAcummilted.Count > 0)
			{
				GraphPoint point;
				if(!mAcummilted.TryDequeue(out point))
				{
					break;
				}
				RaiseUpdate(new AssetChangeEventArgs(point.Time, point.Rate));
				maxCount--;
				if(maxCount < 0)
					break;
			}
		}
		
		public override bool IsReady {
			get {
				// Ready only after two rates at least 0.00001 apart, so the range has a nonzero
				// width for scaling.
				if(float.IsInfinity(mMinValue) || float.IsInfinity(mMaxValue))
					return false;
				
				if(Mathf.Abs(mMinValue - mMaxValue) < 0.00001f)
					return false;
				
				return true;
			}
		}
		
		public override float MinValue
		{
			get{
				// Reports 0 before any rate arrives instead of infinity.
				if(float.IsInfinity(mMinValue))
					return 0f;
				
				return mMinValue;
			}
		}
		
		public override float MaxValue
		{
			get{
				if(float.IsInfinity(mMaxValue))
					return 0f;
				return mMaxValue;
			}
		}
		
		public override bool IsRangeSet
		{
			get{
				if(float.IsInfinity(mMaxValue) || float.IsInfinity(mMinValue))
					return false;
				return true;
			}
		}
		
		
	}
}
