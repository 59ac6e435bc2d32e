/*
 * Raises events for a selected index object or a selected asset item.
 */
using System;

namespace AssemblyCSharp
{
	public interface IAssetSelectionInput {
		event Action< object > IndexSelected;
		event Action< AssetSelectionModelItemData > AssetSelected;
	}
}
