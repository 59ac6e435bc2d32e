/*
 * Update returns true roughly once per Interval seconds of frame time. mValue counts down by
 * Time.deltaTime and reloads to Interval when it drops below zero; because it starts at 0, the
 * first call with a positive deltaTime fires. With Interval 0.5 and deltaTime 0.2, successive
 * calls give true, false, false, true.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class TimedAccumilator
    {
        public TimedAccumilator(float interval)
        {
            Interval = interval;
        }

        public float Interval { get; set; }

        private float mValue = 0f;

        public bool Update()
        {
            mValue -= Time.deltaTime;

            if(mValue < 0)
            {
                mValue = Interval;
                return true;
            }

            return false;
        }


    }
}
