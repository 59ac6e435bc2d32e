/*
 * Buffers asset change events in a concurrent queue, so they can be enqueued from whatever thread
 * raises them, and hands them to subclasses on the frame update at a capped rate. SetAsset
 * detaches the previous asset's AssetUpdated handler and the Game.FrameUpdate handler, swaps in a
 * fresh queue, attaches both to the new asset, then calls OnAssetChange. FrameUpdate drains at
 * most MaxDequeusPerFrame events into OnUpdated. The static GetCurrentAsset reads the asset of the
 * most recently constructed view.
 */
using System.Collections.Concurrent;

namespace AssemblyCSharp
{
	public abstract class GUIAssetViewBase: GUIComponent
	{
		/// <summary>
		/// Events beyond this cap stay queued and are handled on later frames.
		/// </summary>
		protected virtual int MaxDequeusPerFrame{get{ return 10;}}

		private ConcurrentQueue<GameAssetData.AssetChangeEventArgs> mPointQueue = new ConcurrentQueue<GameAssetData.AssetChangeEventArgs>();
		private GameAssetData mCurrentAsset;
		private AppPlatformAssetData mAssetInfo;
		/// <summary>
		/// Overwritten by every constructor call, so GetCurrentAsset follows the newest view and
		/// fails with a NullReferenceException before any view exists.
		/// </summary>
		private static GUIAssetViewBase mInstance;
		
		
		public AppPlatformAssetData AssetInfo{get{return mAssetInfo;}}
		public GameAssetData CurrentAsset{get{return mCurrentAsset;}}
		
		public static GameAssetData GetCurrentAsset()
		{
			return mInstance.mCurrentAsset;
		}
		
		protected abstract void OnAssetChange();
		
		protected abstract void OnUpdated(GameAssetData.AssetChangeEventArgs point);
		
		public GUIAssetViewBase (string name,PrivotiaApplicationBase game):base(name,game)
		{
            mInstance = this;
		}
		
		public void SetAsset(GameAssetData asset, AppPlatformAssetData data)
		{
			if (mCurrentAsset != null)
			{
				mCurrentAsset.AssetUpdated -= AssetUpdate;
				Game.FrameUpdate -= FrameUpdate;
			}
			
			// A new queue drops events still pending from the previous asset.
			mPointQueue = new ConcurrentQueue<GameAssetData.AssetChangeEventArgs>();
			mCurrentAsset = asset;
			mAssetInfo = data;
			
			// With a null asset nothing is subscribed, but OnAssetChange still runs so the
			// subclass can clear itself.
			if (mCurrentAsset != null)
			{
				mCurrentAsset.AssetUpdated += AssetUpdate;
				Game.FrameUpdate += FrameUpdate;
			}
			
			OnAssetChange();
		}
		
		private void AssetUpdate (object sender, GameAssetData.AssetChangeEventArgs args)
		{
			mPointQueue.Enqueue(args);
		}
		
		protected void FrameUpdate()
		{
			GameAssetData.AssetChangeEventArgs item;
			int deque = MaxDequeusPerFrame;
			// The count is checked before TryDequeue, so no event is removed once the cap is hit;
			// with 25 queued and a cap of 10, successive frames handle 10, 10 and 5.
			while(deque-- > 0 && mPointQueue.TryDequeue(out item))
			{
				OnUpdated(item);
			}
		}		
	}
}
