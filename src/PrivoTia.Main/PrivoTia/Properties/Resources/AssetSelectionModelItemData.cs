/*
 * Immutable record of one asset selection: an untyped selection id, the asset data, a favorite
 * flag and a no-trading type string.
 */
namespace AssemblyCSharp
{
    public class AssetSelectionModelItemData
    {
        public string NoTradingType { get; private set; }
        public object SelectionId { get; private set; }
        public AppPlatformAssetData Data { get; private set; }
        public bool IsFavorite { get; private set; }

        public AssetSelectionModelItemData(object id, AppPlatformAssetData data, bool isFavorite, string noTradingType)
        {
            SelectionId = id;
            Data = data;
            IsFavorite = isFavorite;
            NoTradingType = noTradingType;
        }
    }
}
