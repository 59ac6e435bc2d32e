/*
 * Base for per-game platform panels with a fixed number of slots, each holding a selected asset, a
 * graph data request and a streaming asset. Selections from the asset selection model are accepted
 * only between Enter and Exit. There the int SelectionId picks the slot, the asset is stored, and
 * subclasses get OnAssetSelected then OnAssetChanged. Update ticks each live stream every frame,
 * and Exit or ShutDown set mOverrideAsset so the next selection is applied even to an unchanged
 * slot.
 */
using UnityEngine;
using AssemblyCSharp;
namespace AssemblyCSharp
{
    public abstract class GUIAbstractPlatformContainer : GUILayoutPanel, IMVCItem
    {
        private AppPlatformAssetData[] mAssets;
        private GameStreamingAsset[] mStreamingAssets;
        private AppGraphDataRequest[] mRequests;
        /// <summary>
        /// Id of the last accepted asset, narrowed to int; repeated selections of that id are
        /// dropped.
        /// </summary>
        private int? mCurrentAssetSelection;
        private bool mOverrideAsset = false;

        public abstract string PlatfromName { get; }

        public GUIAbstractPlatformContainer(PrivotiaApplicationBase app, string name, string layoutName,int maxAssets) : base(app,name,layoutName)
        {
            IsPlatformActive = false;
            MaxAllowedAssets = maxAssets;
            mAssets = new AppPlatformAssetData[MaxAllowedAssets];
            mStreamingAssets = new GameStreamingAsset[MaxAllowedAssets];
            mRequests = new AppGraphDataRequest[MaxAllowedAssets];
        }

        public bool IsPlatformActive { get; private set; }

        public void Initialize()
        {
            Game.Model.AssetSelectionModel.AssetSelectionChanged += SelectAsset; 
        }

        protected override void Update()
        {
            base.Update();
            foreach (GameStreamingAsset currentAssetSelection in mStreamingAssets)
            {
                if(currentAssetSelection != null)
                    currentAssetSelection.Update();

            }
        }

        public int MaxAllowedAssets
        {
            get; private set;
        }

        /// <summary>
        /// The previous stream in the slot is ended before being replaced, and a non-null new one
        /// is started with ApplyHistory(null). The subclass is notified even when the slot is
        /// cleared; index must be below MaxAllowedAssets.
        /// </summary>
        protected void AddStreamingAsset(int index, GameStreamingAsset asset)
        {

            if (mStreamingAssets[index] != null)
            {
                mStreamingAssets[index].OnEnd();
                mStreamingAssets[index] = null;
            }
            
            mStreamingAssets[index] = asset;


            if (asset != null)
            {
                mStreamingAssets[index].OnStart();
                mStreamingAssets[index].ApplyHistory((null));
            }
            
            OnStreamingAssetChanged(index);
        }

        protected abstract void OnAssetSelected(int index, AppPlatformAssetData asset);

        protected abstract void OnAssetChanged(int index);

        protected abstract void OnStreamingAssetChanged(int index);

        public virtual void SelectNone()
        {
            mCurrentAssetSelection = null;
        }

        /// <summary>
        /// Selections whose SelectionId is not an int, such as the empty ones GUIAssetTypeContainer
        /// builds, change nothing. E.g. with asset 42 current, another selection of 42 returns at
        /// once, while a different asset replaces the slot and raises both callbacks.
        /// </summary>
        private void SelectAsset(AssetSelectionModelItemData asset)
        {
            if (!IsPlatformActive)
                return;
            
            GameLogger.DebugLog(PlatfromName + "asset selection");
            if (asset == null)
            {
                mCurrentAssetSelection = null;
                SelectNone();
                return;
            }

            if (asset.SelectionId is int)
            {
  

                int index = (int)asset.SelectionId;

                if (mCurrentAssetSelection.HasValue && mCurrentAssetSelection.Value == asset.Data.id)
                {
                    return;
                }

                GameLogger.DebugLog(PlatfromName,"asset selection pass");
                // The same asset object already in the slot is skipped unless mOverrideAsset is
                // set or nothing is selected.
                if (mAssets[index] == asset.Data && !mOverrideAsset && mCurrentAssetSelection.HasValue)
                {
                    return;
                }
                mOverrideAsset = false;
                mCurrentAssetSelection = (int?)asset.Data.id;
                GameLogger.DebugLog(PlatfromName + "asset selection enter");
                mAssets[index] = asset.Data;
                OnAssetSelected(index, asset.Data);
                OnAssetChanged(index);
            }
        }

        public GameStreamingAsset GetStreamingAsset(int index)
        {
            return mStreamingAssets[index];
        }

        public AppPlatformAssetData GetAsset(int index)
        {
            return mAssets[index];
        }

        #region Platform

        public void SetGraphDataRequest(int index, AppGraphDataRequest data)
        {
            mRequests[index] = data;
        }

        public AppGraphDataRequest GetGraphDataRequest(int index)
        {
            return mRequests[index];
        }

        public void Enter()
        {
            IsPlatformActive = true;
            OnEnter();
        }

        protected abstract void OnEnter();

        /// <summary>
        /// Every slot is cleared and its stream ended before OnExit, then the platform goes
        /// inactive so SelectAsset ignores selections until Enter.
        /// </summary>
        public void Exit()
        {
            for (int i = 0; i < MaxAllowedAssets; i++)
            {
                mAssets[i] = null;
                mRequests[i] = null;
                if (mStreamingAssets[i] != null)
                {
                    mStreamingAssets[i].OnEnd();
                }
                mStreamingAssets[i] = null;
            }
                OnExit();
                mCurrentAssetSelection = null;
                IsPlatformActive = false;
            mOverrideAsset = true;
        }

        protected abstract void OnExit();

        public abstract void TurnOn();

        /// <summary>
        /// Only forgets the selection and forces the next one through; slots and streams are kept.
        /// </summary>
        public virtual void ShutDown()
        {
            mCurrentAssetSelection = null;
            mOverrideAsset = true;
        }
        #endregion
    }
}
