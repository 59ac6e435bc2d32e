/*
 * Counts an integer from a start value to an end value over a duration in real time, unaffected by
 * Time.timeScale, and gives the current value as a string for a label to poll each frame.
 */
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
      public class GUILabelCounter
      {
            float mStartTime;
            float mDuration;
            int mFrom;
            int mTo;
            int mLastCount;
            string mCurrent;

            public GUILabelCounter(float duration, int from, int to)
            {
                  mFrom = from;
                  mTo = to;
                  mDuration = duration;
                  mLastCount = from;
                  mCurrent = from.ToString();
                  mStartTime = Time.realtimeSinceStartup;
            }

            public int From { get { return mFrom; } }

            public int To { get { return mTo; } }

            /// <summary>
            /// Linear by default and clamped to 0..1; subclasses can override it to change the
            /// easing.
            /// </summary>
            protected virtual float Interpolate(float time)
            {
                  return Mathf.Clamp(time / mDuration, 0, 1);
            }

            public bool HasEnded { get { return Time.realtimeSinceStartup - mStartTime > mDuration; } }

            public string CurrentCount 
            { 
                  get 
                  {
                        // Example: from 0 to 100 over 2 seconds, at 0.5 seconds the fraction is
                        // 0.25 and the value 25. The cast truncates toward zero.
                        int newCount = (int)Mathf.Lerp(mFrom, mTo, Interpolate(Time.realtimeSinceStartup - mStartTime));

				// The string is rebuilt only when the integer value changes.
				if(newCount != mLastCount)
				{
					mCurrent = newCount.ToString();
					mLastCount = newCount;
				}

				return mCurrent;
                  } 
            }
      }
}
