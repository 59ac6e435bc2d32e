/*
 * Supplies a fixed asset catalogue keyed by integer asset ID, seeded with one entry in the
 * constructor and exposed directly through Assets.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
	public class DefaultAppInformation : IAppInformation
	{
		private Dictionary<int, GameAssetInfo> mAssets = new Dictionary<int, GameAssetInfo>(new GameCommon.IntComparator());
		private List<GameLogicBase> mGames = new List<GameLogicBase>();

		public DefaultAppInformation ()
		{
			AddAssetInfo(new GameAssetInfo(91, "EURUSD", string.Empty, string.Empty));
		}

		private void AddAssetInfo(GameAssetInfo info)
		{
			// Dictionary.Add throws on a duplicate key, so each asset ID can be added only once.
			mAssets.Add(info.IntID, info);
		}
		
		public Dictionary<int, GameAssetInfo> Assets {
			get {
				return mAssets;
			}
		}
	}
}
