using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class GUIGraphClipDisplay : GUIGraphView.GUIGraphDisplay
    {
        public GUIGraphClipDisplay()
        {
            Clip = true;
        }

        public bool Clip { get; set; }

        /// <summary>
        /// Sealed so every display clips the same way; subclasses draw only in InnerDrawGraph.
        /// </summary>
        public sealed override void DrawGraph(Rect Destination)
        {
            //Create a clip rectangle using the input destination as the origin, and draw with the adjusted coordinates
            if (Clip)
            {
                GLRenderer.BeginGroup(Destination);
                // Inside the group the origin is Destination's corner, so (50,20,300,100) becomes
                // (0,0,300,100); InnerDrawGraph must not add Destination.x again.
                InnerDrawGraph(new Rect(0, 0, Destination.width, Destination.height));
                GLRenderer.EndGroup();
            }
            else
            {
                //Simply draw the graph as normal
                InnerDrawGraph(Destination);
            }
        }

        public abstract void InnerDrawGraph(Rect Destination);
    }
}
