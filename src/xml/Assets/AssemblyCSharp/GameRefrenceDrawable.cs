/*
 * Forwards drawing and size queries to a swappable Reference drawable, so a holder can keep one
 * object while the target changes. With no Reference set, drawing does nothing and Width and
 * Height report 0.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class GameRefrenceDrawable : IGameDrawable
    {
        /// <summary>
        /// Can be reassigned at any time; every call reads it afresh.
        /// </summary>
        public IGameDrawable Reference {
            get; set;
        }

        public void Draw(Rect position)
        {
            if (this.Reference != null) {
                this.Reference.Draw(position);
            }
        }

        public void DrawSubset(Rect position, Rect subset)
        {
            if (this.Reference != null) {
                this.Reference.DrawSubset(position, subset);
            }
        }

        public int Width {
            get {
                if (this.Reference == null) {
                    return 0;
                }
                return this.Reference.Width;
            }
        }

        public int Height {
            get {
                if (this.Reference == null) {
                    return 0;
                }
                return this.Reference.Height;
            }
        }
    }
}
