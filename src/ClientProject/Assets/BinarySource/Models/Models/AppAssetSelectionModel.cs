/*
 * Abstract base for a model that keeps one asset selection per position, where positions are plain
 * objects; subclasses store the selections and report each change through
 * RaiseAssetSelectionChange to AssetSelectionChanged subscribers.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
    public abstract class AppAssetSelectionModelBase : AppInnerModelBase
    {
        public AppAssetSelectionModelBase(AppMainModel model)
            : base(model)
        {
        }

        public abstract void SetCurrentPosition(object position);
        public abstract IEnumerable<AssetSelectionModelItemData> SelectedAssets { get; }
        public abstract void SelectForCurrentPosition(AssetSelectionModelItemData assetSelection);

        public abstract void RemoveAsset(object position);

        public event Action<AssetSelectionModelItemData> AssetSelectionChanged;

        /// <summary>
        /// Skips the call when no handler is attached, so subclasses may call it unconditionally.
        /// </summary>
        protected void RaiseAssetSelectionChange(AssetSelectionModelItemData data)
        {
            if (AssetSelectionChanged != null)
                AssetSelectionChanged(data);
        }


    }
}
