/*
 * Base for position lists, holding a scroll list of rows and a caption row above it, both placed
 * through the same anchor matcher. After each layout, the caption row's left edge is moved to
 * match the scroll list's left edge.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIPositionContainerBase:GUILayoutPanel
    {
        public GUIScrollList mScrollListItems
        {
            get;
            private set;
        }

        public GUICaptionContainer mCaptionContainer
        {
            get;
            private set;
        }

        

        public GUIPositionContainerBase(PrivotiaApplicationBase app, string name, string layoutName)
            :base(app,name,layoutName)
        {
            this.AddChild(this.mScrollListItems = new GUIScrollList(app, AppLayoutNames.Unity_ScrollList_Positions));
            // Captions start empty; subclasses fill them through ResetValues.
            this.AddChild(this.mCaptionContainer = new GUICaptionContainer(app, AppLayoutNames.Unity_Captions, new string[0]));
            this.mScrollListItems.OverrideMatcher = new AppDeskMatcher(
                new GameCustomAnchorMatcher(new Vector2(0,0)),
                new GameCustomAnchorMatcher(new Vector2(0,0)),
                new GameCustomAnchorMatcher(new Vector2(1,1)),
                new GameCustomAnchorMatcher(new Vector2(1,1)));

            this.mCaptionContainer.OverrideMatcher = new AppDeskMatcher(
                new GameCustomAnchorMatcher(new Vector2(0,0)),
                new GameCustomAnchorMatcher(new Vector2(0,0)),
                new GameCustomAnchorMatcher(new Vector2(1,1)),
                new GameCustomAnchorMatcher(new Vector2(1,1)));

        }

        public override void OnLayout(UnityEngine.Rect newPosition)
        {
            // The base layout runs first so both children have their new positions before the
            // caption row is adjusted.
            base.OnLayout(newPosition);
            // Rect is a struct, so the edited copy has to be assigned back to Position to take
            // effect.
            var rect = this.mCaptionContainer.Position;
            rect.xMin = this.mScrollListItems.Position.xMin;
            this.mCaptionContainer.Position = rect;
        }
    }
}
