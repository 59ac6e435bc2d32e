/*
 * Wraps a GameStreamingAssetManager and forwards balance, label, lifecycle and listener calls to
 * it unchanged. The one addition is in Create, which reports each non-null asset to the
 * NewPlatformConnection through StreamingAssetCreated. The constructor builds the inner manager
 * from a single url and re-raises its TimeUpdated event. Subscribers therefore attach to the
 * wrapper rather than to the inner manager.
 */
using System;

namespace AssemblyCSharp
{
    /**
     * FrameWorkStreamingAssetManager automatically make GameStreamAsset into PlatformAsset by calling to
     * NewPlatformConnection.StreamingAssetCreated
    */
	public class FrameWorkStreamingAssetManager : IPlatformStreamingAssetManager
    {
        NewPlatformConnection mConnection;

        public FrameWorkStreamingAssetManager(PrivotiaApplicationBase app, NewPlatformConnection connection, string url, IPlatformTime time)
        {
            // The inner manager takes an array of urls, so the single url is wrapped in a
            // one-element array.
            mAssetManager = new GameStreamingAssetManager(app, new string[] {url}, time);
            // The null check avoids invoking the event when nobody has subscribed to the wrapper
            // yet.
            mAssetManager.TimeUpdated += delegate() {
				if (TimeUpdated != null)
					TimeUpdated ();
			};
            mConnection = connection;
        }

        public event System.Action TimeUpdated;
        /// <summary>
        /// Despite the field-style name, this is an auto-property, and it is assigned only in the
        /// constructor.
        /// </summary>
        public GameStreamingAssetManager mAssetManager
        {
            get;
            private set;
        }

        public void SetBalanceSource(string labelName, int customerId)
        {
            mAssetManager.SetBalanceSource(labelName, customerId);
        }

        public void SetLabelName(string labelName)
        {
            mAssetManager.SetLabelName(labelName);
        }
        
        public GameStreamingAsset Create(int assetId, string request, string tagName)
        {
            GameStreamingAsset asset = mAssetManager.Create(assetId, request, tagName);
            // A null asset from the inner manager is not reported to the connection and is
            // returned to the caller as is.
            if (asset != null)
            {
                mConnection.StreamingAssetCreated(asset);   
            }
            return asset;
        }

        /// <summary>
        /// Null is passed through when the inner manager has no balance.
        /// </summary>
        public decimal? Balance
        {
            get
            {
                return mAssetManager.Balance;
            }
        }

        public void ClearFactory()
        {
            mAssetManager.ClearFactory();
        }
        public void Update()
        {
            mAssetManager.Update();
        }
        public void Start()
        {
            mAssetManager.Start();
        }
        /// <summary>
        /// Returns the inner manager's result unchanged.
        /// </summary>
        public bool End()
        {
            return mAssetManager.End();
        }
        public void AddListener(GameStreamingAsset asset)
        {
            mAssetManager.AddListener(asset);
        }
        public void RemoveListener(GameStreamingAsset asset)
        {
            mAssetManager.RemoveListener(asset);
        }

        /// <summary>
        /// Reads the inner manager's timestamp each time rather than caching it.
        /// </summary>
        public long UnixTimeStamp {
            get
            {
                return mAssetManager.UnixTimeStamp;
            }
        }
    }
}
