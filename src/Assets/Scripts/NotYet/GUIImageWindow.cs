/*
 * Draws one named drawable stretched over a window's whole client area; the drawable is fetched at
 * layout time for the current Position, so nothing is drawn before the first layout.
 */
using UnityEngine;

namespace AssemblyCSharp
{
      public class GUIImageWindow : GUIWindow
      {
            IGameDrawable mDrawable;
            string mDrawableName;

            public GUIImageWindow(PrivotiaApplicationBase game, string name, string drawableName)
                  :base(game, name)
            {
                  mDrawableName = drawableName;
            }

            protected override void DoWindow(int id)
            {
                  // The rectangle starts at 0,0 because window contents are drawn in window-local
                  // coordinates.
                  if (mDrawable != null)
                        mDrawable.Draw(new Rect(0, 0, Position.width, Position.height));
            }

            public override void OnLayout(Rect newPosition)
            {
                  base.OnLayout(newPosition);
                  mDrawable = Game.ResourceManager.GetDrawable(mDrawableName, Position);
            }

            public override string GUIType
		{
			get { return "ImageWindow"; }
		}
      }
}
