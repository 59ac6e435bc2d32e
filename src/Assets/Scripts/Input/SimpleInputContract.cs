/*
 * Reads pointer and wheel input for an immediate-mode GUI and reports positions with a top-left
 * origin. OnGUI watches mouse-down and mouse-up events and records press and release edges in
 * mJust. Each Layout event moves that flag into mPrevJust, so IsJustDown and IsJustUP answer from
 * the previous cycle's edge combined with the tracked button state. The wheel is sampled on
 * Repaint events, and the prior sample is kept so a change can be detected.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class SimpleInputContract : IGameInputContract
    {
        private bool mJust;
        private bool mPrevJust;
        private bool mDown;
        private float mLastWheelDelta;
        private float mCurrentWheelDelta;
        private GUIField mVirtualKeyboardSender;
        public SimpleInputContract()
        {

        }
        public bool IsEscape
        {
            get
            {
                return Input.GetKeyDown(KeyCode.Escape);
            }
        }
        private Vector2 mMousePosition;
        public Vector2 Position
        {
            get
            {
                // The first touch takes priority over the mouse, and both sources are flipped to a
                // top-left origin: with a 600-pixel screen, an input y of 100 becomes 500.
                if (Input.touchCount > 0)
                {
                    mMousePosition = Input.touches[0].position;
                    mMousePosition.y = Screen.height - mMousePosition.y;
                }
                else
                {
                    mMousePosition = Input.mousePosition;
                    mMousePosition.y = Screen.height - mMousePosition.y;
                }
                return mMousePosition;
            }
        }

        public void StartFrame()
        {
            // Only the current-cycle edge is cleared here; mPrevJust keeps whatever the last
            // Layout event copied into it.
            mJust = false;
        }
        public void OnGUI()
        {
            if (Event.current.type == EventType.Layout)
            {
                mPrevJust = mJust;
                mJust = false;
            }
            if (Event.current.type == EventType.mouseDown || Event.current.type == EventType.MouseDown)
            {
                // The mDown guard raises an edge only on a real state change, so a repeated down
                // or up event does not set mJust again.
                if (!mDown)
                {
                    mDown = true;
                    mJust = true;
                }
            }
            else if (Event.current.type == EventType.mouseUp || Event.current.type == EventType.MouseUp)
            {
                if (mDown)
                {
                    mDown = false;
                    mJust = true;
                }
            }
            else if (Event.current.type == EventType.Repaint)
            {
                mLastWheelDelta = mCurrentWheelDelta;
                // The value is negated, so its sign is opposite to Unity's scroll axis; the
                // previous sample is kept for HasWheelChanged.
                mCurrentWheelDelta = -Input.GetAxis("Mouse ScrollWheel");
            }
        }
        public bool IsDown
        {
            get
            {
                // Polls Unity input directly rather than the event-tracked mDown, so within a
                // frame it can disagree with IsJustDown and IsJustUP.
                return Input.GetMouseButton(0) || Input.touchCount > 0;
            }
        }

        public bool IsJustDown
        {
            get
            {
                if (mPrevJust && mDown)
                    return true;
                return false;


            }
        }

        public bool IsJustUP
        {
            get
            {
                if (mPrevJust && !mDown)
                    return true;
                return false;

            }
        }

        public float WheelDelta
        {
            get { return mCurrentWheelDelta; }
        }
        public bool HasWheelChanged
        {
            get
            {
                return mLastWheelDelta != WheelDelta;
            }
        }
    }
}
