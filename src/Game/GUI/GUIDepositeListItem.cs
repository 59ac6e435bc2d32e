/*
 * An expandable header row made of a full-size button, an arrow, an icon and a caption. Clicking
 * anywhere on it raises OnClickWithArgs. SetOpen and SetClose rotate the arrow between 0 and 90
 * degrees and track the state in IsOpen. Their guards turn repeated calls into no-ops, so the
 * arrow is never re-animated from the wrong angle.
 */
#pragma warning disable 1029

using System;

using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIDepositeListItem :
        GUIBackgroundLayoutPanel,
        IGUIClickable
    {
        #region Fields

        public event EventHandler OnClickWithArgs;

        public bool IsOpen { get; private set; }

        private GUIImage mArrow;

        private GUIImage mIcon;

        private GUILabel mCaption;

        private GUIButton mAll;
        #endregion

        #region Init

        /// <summary>
        /// The base gets the expendable-line layout and sprite plus the two flags true and false.
        /// </summary>
        public GUIDepositeListItem(PrivotiaApplicationBase app, string name)
            :
            base(app,
                 name,
                 AppLayoutNames.Unity_Layout_Expendable_Line,
                 app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line.Name,
                 true,
                 false)
        {
            // The "Fill" button is added first and receives every click on the row.
            this.AddChild(
                this.mAll = new GUIButton(app,
                                          "Fill"));

            this.AddChild(
                this.mArrow = new GUIImage(app,
                                          AppLayoutNames.Unity_Button_Arrow,
                                          app.Resources.SpriteSheetCommon.Unity_Button_Arrow_side.Name));

            this.AddChild(
                this.mIcon = new GUIImage(app,
                                          AppLayoutNames.Unity_Image_CreditCard));

            this.AddChild(
                this.mCaption = new GUILabel(app,
                                             AppLayoutNames.Unity_Label_Expendable,
                                             string.Empty,
                                             app.Resources.DepositeListItemFont));
            // The caption is created with the deposit list item font, then switched straight away
            // to the deposit funds caption font. SetFontInfo can replace it again later.
            mCaption.SetFontInfo(app.Resources.DepositFundsItemCaptionFont);

            this.mAll.OnClick += (this.click);
        }

        #endregion

        #region Inner

        /// <summary>
        /// Marks the row open and rotates the arrow from 0 to 90 over a 0.5 linear interpolation.
        /// It does nothing if the row is already open.
        /// </summary>
        public void SetOpen()
        {
            if (this.IsOpen)
            {
                return;
            }
            this.IsOpen = true;
            this.mArrow.StartAnimation(
                new GUIRotateAnimation(0,
                                       90,
                                       new GUILinearInterpolator(0.5f)));
        }

        /// <summary>
        /// Rotates the arrow back from 90 to 0. It does nothing if the row is already closed.
        /// </summary>
        public void SetClose()
        {
            if (!this.IsOpen)
            {
                return;
            }
            this.IsOpen = false;
            this.mArrow.StartAnimation(
                new GUIRotateAnimation(90,
                                       0,
                                       new GUILinearInterpolator(0.5f)));
        }

        private void click()
        {
            if (this.OnClickWithArgs != null)
            {
                this.OnClickWithArgs(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the caption from a resource term and the icon from a drawable name.
        /// </summary>
        public void FillItem(string term, string image)
        {
            mCaption.SetResourceText(term);
            mIcon.DrawableName = image;
        }

        public void SetFontInfo(GameFontInfo captionFont)
        {
            mCaption.SetFontInfo(captionFont);
        }

        #endregion

    }
}
