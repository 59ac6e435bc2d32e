/*
 * Input for a sell dialog: asset, option, position and current rate are fixed at construction,
 * while Price stays settable so that a quote can be attached afterward.
 */
namespace AssemblyCSharp
{
    public class SellDialogModelData
    {
        public AppPlatformAssetData Asset { get; private set; }
        public AppPlatformOptionBase Option { get; private set; }
        public AppPlatformPositionBase Position { get; private set; }
        public AppPriceResponseBase Price { get; set; }
        public decimal CurrentRate { get; private set; }

        public SellDialogModelData(AppPlatformAssetData asset, AppPlatformOptionBase option, AppPlatformPositionBase position, decimal currentRate)
        {
            Asset = asset;
            Option = option;
            Position = position;
            CurrentRate = currentRate;
        }


    }
}
