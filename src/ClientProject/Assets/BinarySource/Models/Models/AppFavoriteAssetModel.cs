/*
 * Abstract base for a model that marks assets as favorite by integer asset id; subclasses supply
 * the storage, and UniqeName returns the string given at construction.
 */
namespace AssemblyCSharp
{
    public abstract class AppFavoriteAssetModel : AppInnerModelBase
    {
        public AppFavoriteAssetModel(AppMainModel mainModel, string uniqeName)
            : base(mainModel)
        {
            mUniqeName = uniqeName;
        }

        public abstract void SetFavorite(int assetId, bool favorite);
        public abstract bool GetFavorite(int assetId);

        private string mUniqeName;

        public string UniqeName
        {
            get
            {
                return mUniqeName;
            }
        }
    }
}
