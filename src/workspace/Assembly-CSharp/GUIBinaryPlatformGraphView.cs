/*
 * Graph panel of the binary platform, holding a chart, a loading progress bar and a one-line asset
 * prompt. SetAsset hands each request to the chart and writes the asset icon and name into the
 * prompt. When the chart starts refreshing, OnGraphRefresh hides it behind the progress bar. When
 * its data arrives, DataAvailable plays the pop-back animation and shows the chart again.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp {
    public class GUIBinaryPlatformGraphView : GUIAbstractPlatformGraphView {
        private AppGraphDataRequest mRequest;

        public GUISpannableLabel mAssetPrompt;

        public GUIBinaryPlatformGraphView(PrivotiaApplicationBase app) :
            this(app, AppLayoutNames.Unity_Binary_Container_Graph, AppLayoutNames.Unity_Binary_Container_Graph) {
        }

        public GUIBinaryPlatformGraphView(PrivotiaApplicationBase app, string name, string layoutName) 
            : base(app, name, layoutName, app.Resources.SpriteSheetCommon.Unity_Black_bg.Name) {
            this.AddChild(this.Graph = new GUIContainerGraph(app, AppLayoutNames.Unity_Layout_Binary_Positon, true, false));
            this.AddChild(this.mAssetPrompt = new GUISpannableLabel(app, AppLayoutNames.Unity_AssetView_Binary));

            this.AddChild(this.Loader = new GUILoadingProgressBar(app, AppLayoutNames.Unity_Loader_Graph));

            this.Loader.Count = 20;

            Graph.GraphDataAvailable += this.DataAvailable;

            // The prompt has three spans addressed by index: 0 is the asset icon, 1 is the asset
            // name in the caption font, and 2 is the question in the prompt font.
            this.mAssetPrompt.AddImageSpan(null);
            this.mAssetPrompt.AddStringSpan(string.Empty, app.Resources.PlatformAssetCaptionFont);
            this.mAssetPrompt.AddStringSpan(string.Empty, app.Resources.PlatformAssetPromptFont);

            this.mAssetPrompt.Align = UnityEngine.TextAnchor.MiddleLeft;

            this.Loader.Visible = false;
            this.Graph.GraphRefreshStart += this.OnGraphRefresh;
        }

        public GUIContainerGraph Graph { get; private set; }

        public GUILoadingProgressBar Loader { get; private set; }

        /// <summary>
        /// TurnOn and ShutDown only toggle chart visibility.
        /// </summary>
        public override void TurnOn() {
            this.Graph.Visible = true;
        }

        public override void ShutDown() {
            this.Graph.Visible = false;
        }

        private void DataAvailable() {
            GUIComponentAnimation anim = Game.CreateAnimation(Game.Resources.LoadingAnimationPop.PopBackAnimation); 
            this.Loader.StartAnimation(anim);
            this.Graph.Visible = true;
        }

        protected override void Update() {
            base.Update();

        }

        /// <summary>
        /// Clears span 2, then fills in the localized up-or-down question with the asset name only
        /// when the name has at most 12 characters; a longer name leaves the question empty. It
        /// uses the full name, not the shortened one shown in span 1. Any exception leaves the
        /// prompt as it is.
        /// </summary>
        private void FillPrompt() {
            try {
                this.mAssetPrompt.SetItemValue(2, string.Empty);
                if (this.mRequest.Data.name.Length <= 12) {
                    try {
                        this.mAssetPrompt.SetItemValue(2, "willTheAssetGoUpOrDown", this.mRequest.Data.name);
                    }
                    catch {
    
                    }
                }
            }
            catch (Exception) {
                
            }
        }

        /// <summary>
        /// Hides the chart, shows the bar at zero and animates it up to full.
        /// </summary>
        private void OnGraphRefresh() {
            this.Graph.Visible = false;
            this.Loader.Visible = true;
            GUIComponentAnimation anim = Game.CreateAnimation(Game.Resources.LoadingAnimationPop.PopAnimation); 
            this.Loader.StartAnimation(anim);
            this.Loader.Amount = 0;
            this.Loader.AdanceTo(1f);
        }

        /// <summary>
        /// A null request, or one without data or an asset id, is still passed to the chart, which
        /// is then hidden along with the bar, and all three spans are emptied. Otherwise the chart
        /// is hidden when its SetAsset returns true, and the prompt is rebuilt.
        /// </summary>
        public override void SetAsset(AppGraphDataRequest request) {

            this.mRequest = request;

            if (request == null || request.Data == null || (request.Data.id == null)) {
                Graph.Visible = false;
                Graph.SetAsset(request);
                this.Loader.Visible = false;
                this.Loader.Amount = 0f;
                this.mRequest = null;
                this.mAssetPrompt.SetItemValue(0, (string)null);
                this.mAssetPrompt.SetItemValue(1, string.Empty);
                this.mAssetPrompt.SetItemValue(2, string.Empty);
                return;
            }

            if (Graph.SetAsset(request)) {
                Graph.Visible = false;
            }

            string icon = this.Game.Model.GetAssetDrawable((int)request.Data.id, 1, "assetIcon");
            this.mAssetPrompt.SetItemValue(0, icon);
            string name = request.Data.name;
            // Names longer than 23 characters are cut to 23 and end in "...", so a 30-character
            // name shows as its first 23 characters followed by the dots.
            if (name.Length > 23) {
                name = name.Remove(23) + "...";
            }
            this.mAssetPrompt.SetItemValue(1, " "+name+"    "+(char)8);
            this.FillPrompt();
        }
    }

}
