/*
 * Collapsible streaming position item for the pairs game: it works on the pairs game model,
 * resolves each option's asset through that model and adds nothing to the graph request.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIPairsCollapseListItem : GUIDataBinaryListCollapseStreamingItem
	{
		public GUIPairsCollapseListItem(PrivotiaApplicationBase app) : base(app,string.Empty, 
			AppLayoutNames.Unity_Container_OpenPosition,
			app.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name, true,true)
		{
			mGame = app.Model.PairsGameModel;
		}

		protected override void InnerGraphRequest ()
		{
			
		}
		
		protected override AppPlatformAssetData GetAssetData (AppPlatformBinaryOption option)
		{
			return Game.Model.PairsGameModel.AssetFromOption(option);
		}
		
	}
}
