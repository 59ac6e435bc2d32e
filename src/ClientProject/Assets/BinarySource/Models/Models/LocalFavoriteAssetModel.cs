/*
 * Stores each asset's favourite flag in PlayerPrefs as 1 or 0 and reads it back on every call.
 * There is no state to prepare, so InnerInitialize does nothing.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// Favourite assets kept on this device (PlayerPrefs), one set per unique name.
    /// </summary>
    public class LocalFavoriteAssetModel : AppFavoriteAssetModel
    {
        public LocalFavoriteAssetModel(AppMainModel mainModel, string uniqeName)
            : base(mainModel, uniqeName)
        {
        }

        public override void InnerInitialize()
        {
        }

        /// <summary>
        /// The key joins the unique name and the asset id. For example, name "main" and asset 7
        /// give "favoriteAssets_main_7", so each name keeps its own set.
        /// </summary>
        private string Key(int assetId)
        {
            return "favoriteAssets_" + UniqeName + "_" + assetId;
        }

        public override void SetFavorite(int assetId, bool favorite)
        {
            PlayerPrefs.SetInt(Key(assetId), favorite ? 1 : 0);
        }

        public override bool GetFavorite(int assetId)
        {
            // An asset that was never set reads as 0, meaning not a favourite.
            return PlayerPrefs.GetInt(Key(assetId), 0) == 1;
        }
    }
}
