/*
 * The constructor builds, once, a backdrop, a wrapped caption with a fixed message term and a
 * stretched next-option button. The button's clicks are passed on as this panel's OnClick. Each
 * Update asks the platform it was given for a next option and keeps the button's enabled state in
 * step with the answer.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp {
    // Shown in place of the payout while the chosen option takes no more positions: says so, and offers the next option
    // (the button is enabled while the platform has one).
    public class GUINextOptionContainer : GUILayoutPanel {
        private GUIContainerPlatformBinary mPlatform;

        private GUIButton mNext;

        public event Action OnClick;

        public GUINextOptionContainer(PrivotiaApplicationBase app, GUIContainerPlatformBinary platform)
            : base(app, AppLayoutNames.Unity_Binary_Label_Payout) {
            this.mPlatform = platform;

            this.AddChild(new GUIImage(app, "Fill", app.Resources.SpriteSheetCommon.Layout.Name));

            GUILabel caption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption_Top, string.Empty, app.Resources.NextOptionContainerFont);
            this.AddChild(caption);
            caption.Alignment = TextAnchor.MiddleLeft;
            caption.WordWrap = true;
            caption.SetResourceText("errorNoPositionTime");

            this.AddChild(this.mNext = new GUIButton(app, AppLayoutNames.Unity_Label_Payout, app.Resources.SpriteSheetCommon.Unity_Button_Nextoption.Name));
            this.mNext.HorizontalStretch = true;
            this.mNext.SetTextResources(app.Resources.NextOptionContainerNextOptionFont, TextAnchor.MiddleCenter, "nextOption");
            this.mNext.OnClick += this.Click;
        }

        protected override void Update() {
            base.Update();

            // This is polled every frame. SetEnabled is called only when the answer differs from
            // the button's current state, so an unchanged frame costs just the query.
            bool hasNext = this.mPlatform.HasNextOption();
            if (hasNext != this.mNext.Enabled) {
                this.mNext.SetEnabled(hasNext);
            }
        }

        private void Click() {
            // A click with no listener attached is ignored.
            if (this.OnClick != null) {
                this.OnClick();
            }
        }
    }
}
