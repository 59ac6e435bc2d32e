/*
 * Panel showing a binary game's payout and potential payout as two value labels, each with a
 * caption beneath or above it. Payout and Percent start as "N/A" and are exposed so other code can
 * set their text. Once terms load, the lower caption becomes two resource strings joined by " / ".
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIPayoutContainerBinary:GUILayoutPanel
    {

        GUIImage mBackground;

        GUILabel mPayoutCaption;

        GUILabel mPercentCaption;


        public GUIPayoutContainerBinary(PrivotiaApplicationBase app)
            : base(app, AppLayoutNames.Unity_Binary_Label_Payout)
        {
            this.AddChild(this.mBackground = new GUIImage(app, "Fill", app.Resources.SpriteSheetCommon.Layout.Name));

            this.AddChild(this.Payout = new GUILabel(app, AppLayoutNames.Unity_Label_Payout, "N/A", app.Resources.PayoutContainerBinaryPayoutFont));

            this.AddChild(this.mPayoutCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption_Top, string.Empty, app.Resources.PayoutContainerBinaryFont));
            this.mPayoutCaption.SetResourceText("payout");

            this.AddChild(this.Percent = new GUILabel(app, AppLayoutNames.Unity_Label_Percent, "N/A", app.Resources.PayoutPotentialPayoutFont));

            this.AddChild(this.mPercentCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption_bottom, string.Empty, app.Resources.PayoutContainerBinaryFont));
            this.mPercentCaption.SetResourceText("potentialPayout");

            this.Payout.Alignment = TextAnchor.MiddleLeft;
            this.mPayoutCaption.Alignment = TextAnchor.MiddleLeft;
            this.Percent.Alignment = TextAnchor.MiddleLeft;
            this.mPercentCaption.Alignment = TextAnchor.MiddleLeft;
            // Wrapping lets the lower caption break across lines once it carries the joined text.
            this.mPercentCaption.WordWrap = true;


            ((PrivotiaApplication)app).TermsLoaded += () => { this.mPercentCaption.Text = app.ResourceManager.InternalGetStringResource("potentialPayout") + " / " + app.ResourceManager.InternalGetStringResource("protectedAmount"); };

        
        }

        public GUILabel Payout
        {
            get;
            private set;
        }

        public GUILabel Percent
        {
            get;
            private set;
        }
    }
}
