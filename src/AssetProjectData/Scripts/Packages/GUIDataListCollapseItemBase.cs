/*
 * Shared behaviour for the expandable body under a list row. CollapseStart(true) colours the
 * parent and, if a graph and a pending request exist, enters loading mode and gives the request to
 * the graph; CollapseEnd(true) then marks the body expanded. Content appears only once both the
 * expansion has ended and DataAvailable has been called, whichever comes last: every animated
 * child pops in and the body switches to data mode. Closing reverses this with a pop-back
 * animation whose length CollapseStart returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class GUIDataListCollapseItemBase : GUILoadingLayoutPanel, IScrollListCollapseable, IScrollListItem
	{
        protected bool mIsDataAvailable = false;

        /// <summary>
        /// When set, closing skips the pop-back animation and returns zero.
        /// </summary>
        public bool CollapsePositionEnd { get; set; }
        /// <summary>
        /// Set true when an open finishes in CollapseEnd, and false at the start of this class's
        /// CollapseStart. It gates showing the content and, in subclasses, the button updates.
        /// </summary>
        public bool IsCollapsed = false;
        public GUIDataListItemBase Parent { get; set; }
        public object CollapseData { get; set; }

        public int ListIndex { get; set; }

        protected AppPlatformBinaryOption mOption;
        protected AppExpiredBinaryOptionData mExpiredOption;
        protected AppExpiredBinaryPosition mExpiredPosition;
        protected AppPlatformPositionBase mPosition;
        protected GUIContainerGraph mPositionGraph;
        protected AppGraphDataRequest mRequest;
        protected bool mNullDataRecieved = false;         

        /// <summary>
        /// Children captured by SetGuiToAnimateList; each gets a fresh animation every time content
        /// pops in or back.
        /// </summary>
        protected List<GUIComponent> mGuiToAnimateList;

        public GUIDataListCollapseItemBase(PrivotiaApplicationBase app, string name, string layout, string bgDrawableName, bool horizStretch, bool vertStretch)
            : base(app, name, layout, bgDrawableName, horizStretch, vertStretch, true)
        {  
            mGuiToAnimateList = new List<GUIComponent>();          
        }

		

        /// <summary>
        /// Must be called after the subclass constructor has added its children, because children
        /// added later are not animated. The background is excluded so it stays in place.
        /// </summary>
        protected void SetGuiToAnimateList()
        {
            foreach (GUIComponent i in Children)
            {
                if (i != Background)
                {
                    mGuiToAnimateList.Add(i);
                }
            }
        }

        public virtual float CollapseStart(bool open)
        {
            IsCollapsed = false;
            if (!open)
            {
                Parent.UpdateBgColor(false);

                mLoadingAnim.Visible = false;
                if (mPositionGraph != null)
                {
                    if (!CollapsePositionEnd)
                    {
                        mIsDataMode = false;

                       
                        AnimateGui(Game.Resources.GraphApear.PopBackAnimation);
						// Returning the animation length lets the caller wait for it before
						// finishing the close.
						return Game.Resources.GraphApear.PopBackAnimation.Interpolator.Time;
                    }
                }

                return 0.0f;
            }

            Parent.UpdateBgColor(true);

            if (mPositionGraph != null)
            {
                mPositionGraph.SetLayout(AppLayoutNames.Unity_Layout_Collapse_Graph_View);
                // Once DataAvailable has cleared mRequest, later opens skip loading, and the
                // earlier content is shown when CollapseEnd runs.
                if (mRequest != null)
                {
                        EnterLoadingMode(true);                      		

                        Background.Visible = true;

                        mPositionGraph.SetAsset(mRequest);
                        InnerGraphRequest();                  
                }
            }
            return 0.0f;
        }

        protected abstract void InnerGraphRequest();
       

        public virtual void CollapseEnd(bool open)
        {
            if (!open)
            {
                return;
            }

            IsCollapsed = true;
            ShowGraphIfPossible();
            if (mIsAnimating)
            {
                mLoadingAnim.Visible = true;
            }
        }

        protected void ResetRequest()
        {            
            mNullDataRecieved = true;         
        }

        protected void DataAvailable()
        {
     
            mIsDataAvailable = true;            
            ShowGraphIfPossible();
            mRequest = null;
        }

        protected virtual void AnimateGui(GUIAnimationInfo animInfo)
        {
            foreach (GUIComponent i in mGuiToAnimateList)
            {               
                var anim = Game.CreateAnimation(animInfo);
                i.StartAnimation(anim);
            }
        }

        private void ShowGraphIfPossible()
        {
            // Both conditions are needed, so whichever of data arrival and end of expansion
            // happens second triggers the display.
            if (mIsDataAvailable && IsCollapsed)
            {              
                AnimateGui(Game.Resources.GraphApear.PopAnimation);
                EnterDataMode(true);
                mIsDataMode = true;
            }
        }
	}
}
