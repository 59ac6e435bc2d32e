/*
 * Shows a direction arrow followed by an asset's current rate, under a fixed "rate" caption.
 * FillFromData ends the stream of any previous asset, starts the new one and subscribes to its
 * update event. Each frame, Update drives the asset, and each AssetUpdated event rebuilds the
 * label spans.
 */
namespace AssemblyCSharp
{
    public class GUIRateLayout : GUIBackgroundLayoutPanel
    {
        private GUISpannableLabel mLabel;
        private GUILabel mRate;
        private GameStreamingAsset mAsset;
        private string mDirection;

        public GUIRateLayout(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Layout_Rate, null)
        {
            AddChild(mLabel = new GUISpannableLabel(app, AppLayoutNames.Unity_Label_Rate));
            AddChild(mRate = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.RateLayoutFont));
            mRate.SetResourceText("rate");
            mLabel.Align = UnityEngine.TextAnchor.MiddleCenter;
            mRate.Alignment = UnityEngine.TextAnchor.MiddleCenter;
        }

        public void FillFromData(GameStreamingAsset asset, string direction)
        {
            // Calls OnEnd on the previously shown asset before switching, so its stream is ended
            // before the new one is started.
            if (mAsset != null)
            {
                mAsset.OnEnd();
            }
            mAsset = asset;
            mAsset.ApplyHistory(null);
            mAsset.OnStart();
            mAsset.AssetUpdated += updated;
            mDirection = direction;
            FillData();
        }

        private void FillData()
        {
            // Spans are cleared first so that each refresh replaces the arrow and rate instead of
            // appending to them.
            mLabel.ClearSpans();
            // Any direction other than exactly "call" (case-sensitive), including null, gets the
            // down arrow.
            if (mDirection == "call")
            {
                mLabel.AddImageSpan(Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_UP.Name);
            }
            else
            {
                mLabel.AddImageSpan(Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_Down.Name);
            }
            mLabel.AddStringSpan(mAsset.CurrentRate.ToString(), Game.Resources.RateLayoutAssetFont);
        }

        protected override void Update()
        {
 	        base.Update();
            if (mAsset != null)
            {
                mAsset.Update();
            }
        }

        void updated(object sender, GameAssetData.AssetChangeEventArgs e)
        {
            FillData();
        }
    }
}
