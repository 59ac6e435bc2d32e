/*
 * Draws a horizontal progress bar: a stretched frame drawable over the whole component position,
 * and a fill drawable over a left part whose width follows Amount. Layout reloads both drawables
 * for the new position and recomputes the fill rectangle, and setting Amount recomputes it as
 * well, so the fill follows both size changes and value changes.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIProgressBar : GUIComponent
	{
		private IGameDrawable mFrame;
		private IGameDrawable mFull;

		private string mFrameDrawableName;
		private string mFullDrawableName;

		private Rect mFill;
		private Rect mFillSubset;

		private float mAmount;

		public GUIProgressBar(PrivotiaApplicationBase game, string name, string frameName, string fullName) : base(name,game)
		{
			mFrameDrawableName = frameName;
			mFullDrawableName = fullName;
		}

		public float Amount
		{
			get{
				return mAmount;
			}
			set{
				mAmount = value;
				UpdateFill();
			}
		}
		
		protected override void OnGUI ()
		{
			if(mFrame != null) mFrame.Draw(Position);
			if(mFull != null) mFull.Draw(mFill);
		}
		
		private void UpdateFill()
		{
			// Amount becomes the width of a unit-space rectangle (0,0,Amount,1), which
			// GameCommon.SubRect maps against Position to get the fill rectangle.
			mFillSubset = new Rect(0,0, mAmount,1);
			mFill = GameCommon.SubRect(Position,mFillSubset);
		}
		
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout(newPosition);
			if(mFrameDrawableName == null){
				mFrame = null;
			}else{
				mFrame = Game.ResourceManager.GetHorizontalStrechDrawable(mFrameDrawableName,Position,.45f,false);
			}
			
			if(mFullDrawableName == null){
				mFull = null;
			}else{
				mFull = Game.ResourceManager.GetHorizontalStrechDrawable(mFullDrawableName,Position,.45f,false);
			}
			// This runs after base.OnLayout so that Position already holds the new bounds;
			// otherwise the fill would keep the old size.
			UpdateFill();
		}
		
		public override string GUIType
		{
			get
			{
				return "progressBar";
			}
		}
		
		
		
	}
}
