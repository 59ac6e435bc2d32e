/*
 * Base for clickable data rows in scroll lists. It keeps a normal and a selected background sprite
 * name and swaps them in UpdateBgColor unless IgnoreUpdateBg is set. Subclasses connect their mTap
 * button to selected, which raises OnClickWithArgs. An optional collapse item can be attached, and
 * the CollapseItem setter keeps its Parent link consistent.
 */
#pragma warning disable 1029
#pragma warning disable 1591

using UnityEngine;

using System;

namespace AssemblyCSharp
{
    public abstract class GUIDataListItemBase :
        GUIBackgroundLayoutPanel,
        IGUIClickable,
        IScrollListCollapseItem
    {
        #region Fields

        public event EventHandler OnClickWithArgs;

        protected string mBackgroundName;
        protected string mBackgroundNameSelected;

        protected GUIDataListCollapseItemBase mCollapse;

        protected GUIButton mTap;

        #endregion

        #region Init

        /// <summary>
        /// Shortest constructor. It chains with both stretch flags set to true and then with the
        /// fill name "Fill".
        /// </summary>
        public GUIDataListItemBase(PrivotiaApplicationBase app,
            string name,
            string layout,
            string backgroundName,
            string backgroundNameSelected) :
            this(app,
            name,
            layout,
            backgroundName,
            backgroundNameSelected,
            true,
            true)
        {
        }

        public GUIDataListItemBase(PrivotiaApplicationBase app,
            string name,
            string layout,
            string backgroundName,
            string backgroundNameSelected,
            bool horizStreach,
            bool vertStreach) :
            this(app,
            name,
            layout,
            backgroundName,
            backgroundNameSelected,
            horizStreach,
            vertStreach,
            "Fill")
        {
        }

        /// <summary>
        /// Only this constructor calls the base, and it keeps both sprite names for UpdateBgColor.
        /// Only backgroundName goes to the base constructor.
        /// </summary>
        public GUIDataListItemBase(PrivotiaApplicationBase app,
            string name,
            string layout,
            string backgroundName,
            string backgroundNameSelected,
            bool horizStreach,
            bool vertStreach,
            string fillName) :
            base(app,
                 name,
                 layout,
                 backgroundName,
                 horizStreach,
                 vertStreach,
                 fillName)
        {

            this.mBackgroundName = backgroundName;
            this.mBackgroundNameSelected = backgroundNameSelected;
        }

        #endregion

        #region Props

        public bool IgnoreUpdateBg { get; set; }

        #endregion

        #region Inner

        public object CollapseData { get; set;}

        /// <summary>
        /// Setting a new collapse item first detaches the old one by clearing its Parent. It then
        /// attaches the new one, resets CollapsePositionEnd and makes this row its Parent. Setting
        /// null just detaches.
        /// </summary>
        public GUIDataListCollapseItemBase CollapseItem
        {
            get
            {
                return this.mCollapse;
            }
            set
            {
                if (this.mCollapse != null)
                {
                    this.mCollapse.Parent = null;
                }
                this.mCollapse = value;
                if (this.mCollapse != null)
                {
                    this.mCollapse.CollapsePositionEnd = false;
                    this.mCollapse.Parent = this;
                }
            }
        }

        /// <summary>
        /// Shows the selected or normal background sprite. It does nothing when IgnoreUpdateBg is
        /// set.
        /// </summary>
        public void UpdateBgColor(bool isSelected)
        {
            if (this.IgnoreUpdateBg)
            {
                return;
            }
            if (isSelected)
            {
                this.Background.DrawableName = this.mBackgroundNameSelected;
            }
            else
            {
                this.Background.DrawableName = this.mBackgroundName;
            }
        }

        /// <summary>
        /// Raises OnClickWithArgs with this row as sender. Nothing happens when there are no
        /// subscribers.
        /// </summary>
        protected void selected()
        {
            if (this.OnClickWithArgs != null)
            {
                this.OnClickWithArgs(this, EventArgs.Empty);
            }
        }

        #endregion

        #region IScrollListCollapseItem

        /// <summary>
        /// List index of the attached collapse item, or -1 when there is none.
        /// </summary>
        public int CollapseIndex
        {
            get
            {
                if (this.mCollapse != null)
                {
                    return this.mCollapse.ListIndex;
                }
                return -1;
            }
        }

        #endregion

    }
}
