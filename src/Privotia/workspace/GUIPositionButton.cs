/*
 * One call or put button is built from two flags. The call flag picks the sprites (normal face,
 * hover face, big arrow) and the caption term, and the pairs flag adds an asset logo and name. The
 * constructor is private, so the four static factories are the only way in: binary buttons share
 * one layout and pairs buttons another. A sprite-less GUIButton, All, is added last over the other
 * children and takes the clicks, which are passed on as OnClick. Update swaps the face sprite when
 * the pointer enters or leaves.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp {
    // The call or put button of the binary, long term and pairs platforms: its face (lit while the pointer is over it),
    // arrow and caption; the pairs buttons also show the asset the direction stands for.
    public class GUIPositionButton : GUILayoutPanel {
        private GUIImage mBackground;

        private GUILabel mAssetName;

        private GUIImage mAssetIcon;

        private string mDrawableName;

        private string mHoverDrawableName;

        private bool mIsHovered;

        public event Action OnClick;

        public GUIButton All { get; private set; }

        private GUIPositionButton(PrivotiaApplicationBase app, string name, string layout, bool call, bool pairs)
            : base(app, name, layout) {
            var sprites = app.Resources.SpriteSheetCommon;
            // Both face names are kept so Update can switch between them without looking them up
            // again.
            this.mDrawableName = call ? sprites.Unity_Label_Call.Name : sprites.Unity_Btn_Put.Name;
            this.mHoverDrawableName = call ? sprites.Unity_Label_Call_MO.Name : sprites.Unity_Btn_Put_MO.Name;

            this.AddChild(this.mBackground = new GUIImage(app, "Fill", this.mDrawableName));
            this.mBackground.HorizontalStretch = true;
            this.mBackground.VerticalStretch = true;
            this.AddChild(new GUIImage(app, AppLayoutNames.Unity_Icon, call ? sprites.Unity_Btn_Call_arrow_big.Name : sprites.Unity_Btn_Put_arrow_big.Name));

            GUILabel caption = new GUILabel(app, AppLayoutNames.Unity_Label_Text, string.Empty, app.Resources.PositionButtonFont);
            this.AddChild(caption);
            caption.Alignment = TextAnchor.MiddleCenter;
            caption.SetResourceText(call ? "call" : "put");

            if (pairs) {
                // Only pairs buttons create the asset children, and FillAsset uses a null
                // mAssetName to tell the other kinds apart.
                this.AddChild(this.mAssetIcon = new GUIImage(app, AppLayoutNames.Unity_Label_Asset_Logo, null, true));
                this.AddChild(this.mAssetName = new GUILabel(app, AppLayoutNames.Unity_Label_Asset_Name, string.Empty, app.Resources.CallPutAssetFont));
                this.mAssetName.Alignment = TextAnchor.MiddleCenter;
            }

            // This has no sprite and uses the Fill layout, so it acts as a panel-wide hit area
            // whose clicks go to Click.
            this.AddChild(this.All = new GUIButton(app, "Fill", null));
            this.All.OnClick += this.Click;
        }

        public static GUIPositionButton CreateBinaryCallButton(PrivotiaApplicationBase app, string name) {
            return new GUIPositionButton(app, name, AppLayoutNames.Unity_Binary_Label_Call, true, false);
        }

        public static GUIPositionButton CreateBinaryPutButton(PrivotiaApplicationBase app, string name) {
            return new GUIPositionButton(app, name, AppLayoutNames.Unity_Binary_Label_Call, false, false);
        }

        public static GUIPositionButton CreatePairsCallButton(PrivotiaApplicationBase app, string name) {
            return new GUIPositionButton(app, name, AppLayoutNames.Unity_PAIRS_Label_Call, true, true);
        }

        public static GUIPositionButton CreatePairsPutButton(PrivotiaApplicationBase app, string name) {
            return new GUIPositionButton(app, name, AppLayoutNames.Unity_PAIRS_Label_Call, false, true);
        }

        // The asset a pairs button stands for (none: null).
        public void FillAsset(AppPlatformAssetData asset) {
            // Binary buttons have no asset children, so the call does nothing for them.
            if (this.mAssetName == null) {
                return;
            }
            // An asset without an id is treated like none: the name is blanked and the logo
            // hidden.
            if (asset == null || !asset.id.HasValue) {
                this.mAssetName.Text = string.Empty;
                this.mAssetIcon.Visible = false;
                return;
            }
            this.mAssetName.SetResourceText(asset.name);
            this.mAssetIcon.Visible = true;
            // The icon drawable is looked up in the model by the asset id, cast to int.
            this.mAssetIcon.DrawableName = this.Game.Model.GetAssetDrawable((int)asset.id.Value, 0, "assetIcon");
        }

        protected override void Update() {
            base.Update();

            // A disabled button never shows the hover face. The sprite is reassigned only when the
            // hovered state changes, not every frame.
            bool hovered = this.All.Enabled && this.ScreenPosition.Contains(MousePosition);
            if (hovered != this.mIsHovered) {
                this.mIsHovered = hovered;
                this.mBackground.DrawableName = hovered ? this.mHoverDrawableName : this.mDrawableName;
            }
        }

        private void Click() {
            if (this.OnClick != null) {
                this.OnClick();
            }
        }
    }
}
