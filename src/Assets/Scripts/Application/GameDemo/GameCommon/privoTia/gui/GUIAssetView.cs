/*
 * Shows an asset's icon and name in the binary asset view layout; FillFromAssetData sets both from
 * asset data, or clears them when given null.
 */
namespace AssemblyCSharp
{
	public class GUIAssetView : GUILayoutPanel
	{
		private GUIImage mIcon;
		private GUILabel mName;

		public GUIAssetView(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_AssetView_Binary)
		{
			AddChild(mIcon = new GUIImage(app, AppLayoutNames.Unity_GraphView_Flag, null));
			AddChild(mName = new GUILabel(app, AppLayoutNames.Unity_GraphView_Label, string.Empty, app.Resources.PlatformCaptionFont));
			mName.Alignment = UnityEngine.TextAnchor.MiddleLeft;
		}

		public void FillFromAssetData(AppPlatformAssetData data)
		{
			if (data == null)
			{
				mIcon.DrawableName = null;
				mName.Text = string.Empty;
			}
			else
			{
				// The icon name is looked up through the model, using the asset id cast to int.
				mIcon.DrawableName = Game.Model.GetAssetDrawable((int)data.id.Value, 1, "assetIcon");
				mName.Text = data.name;
			}
		}
	}
}
