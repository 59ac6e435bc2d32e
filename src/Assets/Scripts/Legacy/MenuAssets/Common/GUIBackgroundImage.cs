/*
 * Draws its drawable scaled to the control's height with proportional width, centered inside a
 * group at Position; for 200x50 and a 2:1 image, width 100 at local x 50.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIBackgroundImage: GUIImage
	{
		public GUIBackgroundImage (PrivotiaApplicationBase game, string name, string drawable) : base (game, name, drawable)
		{
		}
		
		protected override void OnGUI ()
		{
			GLRenderer.BeginGroup (Position);
			
			float width = GameCommon.GetWidthProportionalStrech(Position.height, Drawable);
			
			Rect local = new Rect(0, 0, width, Position.height);
			local.center = new Vector2(Position.width * 0.5f, Position.height * 0.5f);
			
			Drawable.Draw(local);
			
			GLRenderer.EndGroup ();
		}
	}
	
}
