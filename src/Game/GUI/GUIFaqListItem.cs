/*
 * An FAQ question row made of a full-size tap button, a rotating arrow and a word-wrapped label. A
 * tap raises OnClickWithArgs, and SetCollapsed animates the arrow between 180 and 0 degrees.
 * GetHeight returns the row height needed to fit the label's text at a given width.
 */
using UnityEngine;



namespace AssemblyCSharp
{
    public class GUIFaqListItem :
        GUIDataListItemBase,
        IScrollListHeight
    {
        #region Fields

        public GUILabel Label { get; private set; }

        private GUIImage mArrow;

        #endregion

        #region Init

        public GUIFaqListItem(PrivotiaApplicationBase app)
            :
            base(app,
            AppLayoutNames.Unity_Faq_TAB,
            AppLayoutNames.Unity_Faq_TAB,
            app.Resources.SpriteSheetCommon.Unity_FAQ_BG.Name,
            app.Resources.SpriteSheetCommon.Unity_FAQ_BG.Name)
        {
            this.AddChild(
                this.mTap = new GUIButton(app,
                                          "Fill"));

            this.AddChild(
                this.mArrow = new GUIImage(app,
                                          AppLayoutNames.Unity_FAQ_arrow,
                                          app.Resources.SpriteSheetCommon.Unity_FAQ_arrow.Name));
            // The arrow starts at 180 degrees, which matches the starting angle of the collapse
            // animation.
            this.mArrow.Rotation = 180;
            this.AddChild(
                this.Label = new GUILabel(app,
                                          AppLayoutNames.Unity_FAQ_Tab_Caption,
                                          string.Empty,
                                          app.Resources.FaqListItemFont));
            this.Label.WordWrap = true;
            this.Label.OverrideMatcher = new GUIRelativeDistanceMatcher(app);
            this.Label.Alignment = TextAnchor.MiddleLeft;
            this.mTap.OnClick += (this.selected);
        }

        #endregion

        #region Inner

        /// <summary>
        /// Collapsing rotates the arrow from 180 to 0, and expanding rotates it from 0 to 180, each
        /// over a 0.5 linear interpolation. Each call starts from a fixed angle, not from the
        /// current one.
        /// </summary>
        public void SetCollapsed(bool isCollapsed)
        {
            if (isCollapsed)
            {
                this.mArrow.StartAnimation(
                    new GUIRotateAnimation(180,
                                           0,
                                           new GUILinearInterpolator(0.5f)));
            }
            else
            {
                this.mArrow.StartAnimation(
                    new GUIRotateAnimation(0,
                                           180,
                                           new GUILinearInterpolator(0.5f)));
            }
        }

        /// <summary>
        /// HTML is stripped from the text before it is set on the label.
        /// </summary>
        public void FillName(string name)
        {
            name = GameCommon.StripHtml(name);
            this.Label.SetResourceText(name);
        }

        /// <summary>
        /// Scales the default height to the given width, finds the label's rect in that frame, and
        /// measures the wrapped text at the label's width. It then adds the label's top offset and
        /// bottom margin. For a 400x100 default and width 800, the frame is 200 high. With label y
        /// 20 and yMax 180, a measured height of 300 gives 300 + 20 + 20 = 340.
        /// </summary>
        public float GetHeight(float width)
        {
            float origWidth = width;

            float origHeight = (width) * DefaultSizeY / DefaultSizeX;

            Rect parentRect = new Rect(0, 0, width, origHeight);

            Rect labelRect = this.GetComponentPosition(this.Label, parentRect);

            width = labelRect.width;

            float labelHeight = this.Label.MessureHeight(this.Label.Text,
                width);

            labelHeight += labelRect.y;

            // The bottom margin is the gap between the frame's bottom and the label's bottom,
            // taken from the unscaled layout.
            labelHeight += (parentRect.yMax - labelRect.yMax);

            return labelHeight;
        }

        #endregion

    }
}
