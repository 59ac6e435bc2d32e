/*
 * Platform container with empty enter and exit steps that adds option selection per slot.
 * SelectOption ignores slots without an asset that has an id. For a non-null option it stores a
 * request built from platform name, asset and option and installs the stream the graph data model
 * returns. A null option clears both. Subclasses then get OnOptionSelected.
 */
using AssemblyCSharp;

namespace AssemblyCSharp
{
    public abstract class GUIAbstractPlatformOptionContainer : GUIAbstractPlatformContainer
    {
        public GUIAbstractPlatformOptionContainer(PrivotiaApplicationBase app, string name, string layoutName ,int maxAssets) : base(app, name , layoutName, maxAssets)
        {
        }

        protected abstract void OnOptionSelected(int index, AppPlatformOptionBase option);

        protected override void OnEnter()
        { }

        protected override void OnExit()
        {
        }

        public void SelectOption(int index, AppPlatformOptionBase option)
        {
            AppPlatformAssetData asset = GetAsset(index);
            if (asset == null || !asset.id.HasValue)
            {
                return;
            }

            GameStreamingAsset streamingAsset = null;
            if (option != null)
            {
                AppGraphDataRequest req = new AppGraphDataRequest(PlatfromName, asset, option, null, null);
                SetGraphDataRequest(index, req);
                streamingAsset = Game.Model.GraphDataModel.RequestStreamingGraphData(req);
            }
            else
            {
                SetGraphDataRequest(index, null);
            }
            AddStreamingAsset(index,streamingAsset);
            OnOptionSelected(index, option);
        }


    }
}
