/*
 * Lays out a row of measurable items left to right inside a rectangle and stores one rectangle per
 * item in Result.
 */
using AssemblyCSharp;
using UnityEngine;

namespace AssemblyCSharp
{
    public class MeasureAndMatcher
    {
        private PrivotiaApplicationBase mApp;

        public MeasureAndMatcher(PrivotiaApplicationBase app)
        {
            this.mApp = app;
        }

        /// <summary>
        /// Returns false and leaves Result unchanged when measureables is null. Otherwise each item
        /// starts at the previous item's xMax plus the adjusted space: with x 10, widths 20 and 30
        /// and space 5, the items start at x 10 and 35. All items share position's y and height,
        /// and nothing limits them to position's width.
        /// </summary>
        public bool Match(Rect position, IWidthMeasurable[] measureables, float space)
        {
            if (measureables == null)
            {
                return false;
            }

            this.Result = new Rect[measureables.Length];

            space = this.mApp.ResourceManager.AdjustDimention(space);

            for (int i = 0; i < measureables.Length; i++)
            {
                float x = position.x;

                if (i > 0)
                {
                    x = this.Result[i - 1].xMax;
                }

                this.Result[i] = new Rect((i > 0 ? space : 0f) + x, position.y, measureables[i].MeasureWidth(position.height), position.height);
            }

            return true;
        }

        public Rect[] Result { get; private set; }
    }
}
