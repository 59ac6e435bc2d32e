/*
 * Selection model that keeps at most one selected asset. Asset selection on the input stores the
 * asset and raises the base class's selection change. Index selection goes to SetCurrentPosition,
 * which does nothing here. Connection initialization, platform ready and tradable asset refresh
 * each make the view reload its asset list.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;

namespace AssemblyCSharp
{
	public class AppSingleAssetSelectionModel : AppAssetSelectionModelBase
	{
		private IAssetSelectionView mView;
		private IAssetSelectionInput mInput;
		private AssetSelectionModelItemData mSelected;
		
		public AppSingleAssetSelectionModel (AppMainModel mainModel, IAssetSelectionView view, IAssetSelectionInput input) : base (mainModel)
		{
			mView = view;
			mInput = input;
		}

		public override void InnerInitialize ()
		{
			mInput.AssetSelected += assetSelected;
			mInput.IndexSelected += indexSelected;
			MainModel.Connection.OnInitialized += AssetEvent;
			MainModel.Connection.OnPlatformReady += AssetEvent;
			MainModel.Connection.TradableAssetDataRefresh += AssetEvent;
		}
		
		void AssetEvent (object sender, EventArgs args)
		{
			GameLogger.DebugLog("refresh assets");
			mView.RefreshAssets();
		}
		
		void indexSelected(object index)
		{
			SetCurrentPosition(index);
		}

		void assetSelected(AssetSelectionModelItemData asset)
		{
			GameLogger.DebugLog("select for current position");
			SelectForCurrentPosition(asset);
		}
		
		public override void SelectForCurrentPosition (AssetSelectionModelItemData assetSelection)
		{
			mSelected = assetSelection;
			RaiseAssetSelectionChange(mSelected);
		}
		
		public override void SetCurrentPosition (object position)
		{
		}
		
		/// <summary>
		/// Clears the single selection whatever position is passed.
		/// </summary>
		public override void RemoveAsset (object position)
		{
			mSelected = null;
		}

		/// <summary>
		/// Yields zero or one item. Because this is an iterator, each enumeration reads the
		/// selection current at that moment.
		/// </summary>
		public override IEnumerable<AssetSelectionModelItemData> SelectedAssets 
		{ 
			get
			{
				if (mSelected != null)
				{
					yield return mSelected;
				}
			}
		}
		

	}
}
