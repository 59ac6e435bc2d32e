/*
 * Takes platform data through FilterOptions and answers option queries by id, over all options,
 * over available ones and per asset id, and also lists the tradable assets.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IOptionFilter {
		void FilterOptions(AppPlatformData data);
		AppPlatformOptionBase OptionById(string optionId);
		IEnumerable<AppPlatformOptionBase> AllOptions();
		IEnumerable< AppPlatformOptionBase > AllAvailableOptions();
		IEnumerable< AppPlatformOptionBase > AssetAvailableOptions(int assetId);
		IEnumerable< AppPlatformAssetData > TradableAssets();
	}
}
