/*
 * Binds the base streaming item to the binary game model and resolves an option's chart asset
 * through that model; it needs no extra graph setup on open.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIBinaryCollapseListItem : GUIDataBinaryListCollapseStreamingItem
	{
		public GUIBinaryCollapseListItem(PrivotiaApplicationBase app) : base(app, string.Empty, AppLayoutNames.Unity_Container_OpenPosition,
			app.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name, true, true)
		{
			mGame = app.Model.BinaryGameModel;
		}

		protected override void InnerGraphRequest()
		{

		}

		protected override AppPlatformAssetData GetAssetData(AppPlatformBinaryOption option)
		{
			return Game.Model.BinaryGameModel.AssetFromOption(option);
		}
	}
}
