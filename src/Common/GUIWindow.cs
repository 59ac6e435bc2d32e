/*
 * Base for windows that draw their content through DoWindow while tracking, in static state shared
 * by every instance, which window holds focus, which window is drawing right now, and the summed
 * screen offset of nested non-flat windows. Each frame a caller is expected to run StartFrame
 * before windows draw. OnGUI then marks whether the focused window drew, and GetFocused only
 * reports focus if that window drew in the previous frame. Drawing goes through windowProc or
 * DoGUIOnWindow, which push Current and the offset around the nested call and restore them
 * afterwards. PopWindow and PopWindowBack play a show and hide animation pair, guarded by a flag
 * so only one plays at a time.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class GUIWindow : GUIComponent
    {        
        private bool                             mCounted;
        private GUIComponentAnimation            mPopAnimation;
        private GUIComponentAnimation            mBackAnimation;
        private bool                             mPopping;
        private bool                             mMouseOver;

        // the following fields are global because we can play with no mor than 1 window at a time
        private static GUIWindow                 Focused;
        /// <summary>
        /// Window whose content is being drawn right now; windowProc and DoGUIOnWindow set it and
        /// then restore its previous value, so nested windows unwind correctly.
        /// </summary>
        private static GUIWindow                 Current;
        /// <summary>
        /// OnGUI sets this when the focused window reaches its draw this frame; StartFrame moves it
        /// into mPrevFrame and clears it, so focus is only honoured one frame after the focused
        /// window actually drew.
        /// </summary>
        private static bool                      mCurrentFrame;
        private static bool                      mPrevFrame;
        /// <summary>
        /// Sum of the Position origins of every non-flat window now on the drawing stack, read
        /// through GetRelative; for a non-flat window at (40, 30) nested in one at (100, 50) it
        /// holds (140, 80) while the inner content draws.
        /// </summary>
        private static Vector2                   mDecrease;

        /// <summary>
        /// Taken from GenerateId in the constructor and passed to DoWindow and GLRenderer.Window as
        /// the window id.
        /// </summary>
        private int                              mUniqueWindowID;

        /// <summary>
        /// Subclasses draw their content here; it runs from windowProc with Current already set to
        /// this window and mDecrease already including this window's offset.
        /// </summary>
        protected abstract void DoWindow (int id);

        public GUIWindow(PrivotiaApplicationBase game, string uniqueName) : base(uniqueName, game)
        {
            // Windows start flat and close on an outside click unless a subclass changes that.
            this.FlatWindow = true;
            this.mUniqueWindowID = GUIWindow.GenerateId();
            this.ExitOnOutsideClick = true;
        }

        #region global stuff

        public static int WindowCount { get; private set; }

        private static int _GenUniqueId = 100;
        /// <summary>
        /// Ids start at 100 and rise by one per constructed window, with no reuse.
        /// </summary>
        private static int GenerateId()
        {
            return _GenUniqueId++;
        }

        /// <summary>
        /// Reports every event type as handled.
        /// </summary>
        public override bool ProccessEvent (EventType type)
        {
            return true;
        }

        public override void AnimatePop(GUIComponentAnimation animation)
        {
            base.AnimatePop(animation);
            // Popping through AnimatePop hands focus straight to this window.
            Focused = this;
        }

        public override void AnimatePopBack(GUIComponentAnimation animation)
        {
            // Subscribed before the base call so animStop sees this back animation end; animStop
            // unsubscribes itself, so the handler runs once per call.
            animation.OnStop += this.animStop;
            base.AnimatePopBack(animation);
        }

        private void animStop(object sender, System.EventArgs args)
        {
            ((GUIComponentAnimation)sender).OnStop -= this.animStop;

            // Focus is cleared only if it still belongs to this window, so a window that took
            // focus in the meantime keeps it.
            if(GUIWindow.Focused == this)
            {
                GUIWindow.Focused = null;
            }
        }

        #region pop animations

        public void PopWindowUp()
        {
            // Pairs a vertical pop-in using a bounce-out interpolator with a vertical pop-back
            // using a climax interpolator; the pop-back is only stored here and is played later by
            // PopWindowBack.
            this.PopWindow(new GUIVerticalPopAnimation(new GUIBounceOutInterpolator(1f), false, false), new GUIVerticalPopAnimation(new GUIClimaxInterpolator(1f), false, true));
        }

        /// <summary>
        /// Tells weather I the window is flat. If so, for coordinate system, the window will be seen on
        /// the vary left-bottom of the screen(regardless of its actual postion).
        /// </summary>
        public bool FlatWindow
        {
            get;
            set;
        }
       

        public void PopWindow(GUIComponentAnimation pop, GUIComponentAnimation back)
        {
            // A call made while a pop or pop-back is still playing is ignored, so the stored
            // animations are not replaced mid-flight.
            if(this.mPopping)
            {
                return;
            }

            this.mPopAnimation = pop;
            this.mBackAnimation = back;

            this.Visible = true;

            this.mPopping = true;
            // EndPop clears mPopping when the pop finishes; until then both PopWindow and
            // PopWindowBack return early.
            this.mPopAnimation.OnStop += this.EndPop;
            this.StartAnimation(this.mPopAnimation);
        }

        private void EndPop(object sender, System.EventArgs args)
        {
            this.mPopping = false;
            mPopAnimation.OnStop -= this.EndPop;
        }

        
        private void EndPopBack(object sender, System.EventArgs args)
        {
            mBackAnimation.OnStop -= this.EndPopBack;
            // Dropping the back animation means PopWindowBack cannot play again until PopWindow
            // supplies a new pair, and OnGUI stops closing the window on outside clicks.
            this.mBackAnimation = null;
            this.Visible = false;
            this.mPopping = false;
        }

        public void PopWindowBack()
        {
            if(this.mPopping)
            {
                return;
            }

            this.Visible = true;     
             
            // Relies on mBackAnimation still being set by an earlier PopWindow; EndPopBack hides
            // the window once this animation finishes.
            this.mBackAnimation.OnStop += this.EndPopBack;
            this.mPopping = true;
            this.StartAnimation(this.mBackAnimation);
        }
        #endregion

        public override void OnLayout(UnityEngine.Rect newPosition)
        {
            base.OnLayout(newPosition);
        }


        protected virtual bool ExitOnOutsideClick { get; set; }

        #endregion
        protected override void OnGUI()
        {
            // The mark comes before the early returns below, so a focused window that is faded out
            // or collapsed still counts as having drawn this frame.
            if(this == GUIWindow.Focused)
            {
                GUIWindow.mCurrentFrame = true;
            }

            if(this.Alpha < 0.05f)
            {
                return;
            }

            if(this.Position.width < 1 || this.Position.height < 1)
            {
                return;
            }

            // A window claims focus when no window passes the GetFocused checks, so the first
            // window to draw in such a frame takes it.
            if (GUIWindow.GetFocused() == null)
                GUIWindow.Focused = this;

            // Flat windows draw in place with no separate window region; other windows go through
            // GLRenderer.Window at Position.
            if (FlatWindow)
                windowProc (mUniqueWindowID);
            else
                GLRenderer.Window (mUniqueWindowID, this.Position, this.windowProc);

            // A fresh press outside Position plays the back animation, but only while PopWindow
            // has stored one.
            if(ExitOnOutsideClick && Game.Input.IsJustDown)
            {
                if(!this.Position.Contains(Game.Input.Position))
                {
                    if(this.mBackAnimation != null)
                    {
                        PopWindowBack ();
                    }
                }
            }
        }

        protected override void Update()
        {
            base.Update ();
        }

        public static Vector2 GetRelative()
        {
            return GUIWindow.mDecrease;
        }

        /// <summary>
        /// Meant to run once per frame before windows draw: it shifts this frame's focus flag into
        /// mPrevFrame and resets the offset to zero.
        /// </summary>
        public static void StartFrame()
        {
            GUIWindow.mPrevFrame = GUIWindow.mCurrentFrame;
            GUIWindow.mCurrentFrame = false;
            GUIWindow.mDecrease = new Vector2();
        }

        public static void ClearFocus()
        {
            GUIWindow.Focused = null;
        }

        public static GUIWindow GetFocused()
        {
            // Returns Focused only if it is visible through its parents, has at least 0.2 alpha,
            // is at least 10 by 10, and drew in the previous frame; otherwise it returns null
            // without clearing Focused.
            GUIWindow focus = GUIWindow.Focused;

            // we do that to ensure windows that are inactive(animators, closing, etc)
            // are not used in UIs
            if(GUIWindow.Focused != null)
            {
                if(!GUIWindow.Focused.InheritedVisible)
                {
                    focus = null;
                }

                if(GUIWindow.Focused.Alpha < 0.2)
                {
                    focus = null;
                }

                if(GUIWindow.Focused.Position.width < 10 || GUIWindow.Focused.Position.height < 10)
                {
                    focus = null;
                }

                if(!mPrevFrame)
                {
                    focus = null;
                }
            }

            return focus;
        }

        /// <summary>
        /// Applies the same checks as GetFocused and is true when the window drawing now is the
        /// valid focused one; it is also true when no window is drawing and no focus is valid,
        /// since both sides are then null.
        /// </summary>
        public static bool HasWindowFocus
        {
            get
            {
                GUIWindow focus = GUIWindow.Focused;

                // we do that to ensure windows that are inactive(animators, closing, etc)
                // are not used in UIs
                if(GUIWindow.Focused != null)
                {
                    if(!GUIWindow.Focused.InheritedVisible)
                    {
                        focus = null;
                    }

                    if(GUIWindow.Focused.Alpha < 0.2f)
                    {
                        focus = null;
                    }

                    if(GUIWindow.Focused.Position.width < 10 || GUIWindow.Focused.Position.height < 10)
                    {
                        focus = null;
                    }

                    if(!mPrevFrame)
                    {
                        focus = null;
                    }
                }

                bool result = GUIWindow.Current == focus;

                return result;
            }
        }

        /// <summary>
        /// Draws comp as if it were inside this window: pushes this window as Current and, when the
        /// window is non-flat, adds its origin to mDecrease, then restores both, so calls can nest.
        /// </summary>
        public void DoGUIOnWindow (GUIComponent comp, bool force)
        {
            GUIWindow bkpCurrent = Current;
            Vector2 dec = mDecrease;
            if (!FlatWindow)
                mDecrease += new Vector2 (Position.x, Position.y);
            Current = this;
            comp.DoGUI (force);
            mDecrease = dec;
            Current = bkpCurrent;
        }

        /// <summary>
        /// Applies the same push and restore as DoGUIOnWindow around DoWindow; saving the old
        /// values first lets nested windows unwind to their parent's state.
        /// </summary>
        private void windowProc(int id)
        {
            GUIWindow bkpCurrent = GUIWindow.Current;
            Vector2 dec = mDecrease;
            if (!FlatWindow)
                mDecrease += new Vector2 (Position.x, Position.y);
            GUIWindow.Current = this;
            this.DoWindow(id);
            mDecrease = dec;
            GUIWindow.Current = bkpCurrent;
        }
    }
}
