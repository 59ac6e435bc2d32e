/*
 * Progress bar that draws a horizontally stretched drawable over part of its own Position. Update
 * runs base.Update first, then resolves the drawable by name from the resource manager. It then
 * recomputes the fill rectangle from Amount, which OnGUI uses to draw.
 */
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIStrategyProgressBar : GUIComponent
	{
		private IGameDrawable mDrawable;
		
		private string mDrawableName;
		
		public GUIStrategyProgressBar(PrivotiaApplicationBase game, string name, string drawableName)
		: base(name,game) {
			mDrawableName = drawableName;
		}	
		
		/// <summary>
		/// Used as the width of the subset rectangle (0, 0, Amount, 1) that GameCommon.SubRect
		/// applies to Position.
		/// </summary>
		public float Amount{get;set;}

    protected override void OnGUI()
    {
    	// With no drawable name, mDrawable is null and nothing is drawn.
    	if(mDrawable != null)
			{
				mDrawable.Draw(mFill);
			}		
    }

		private void UpdateFill()
		{			
			mFillSubset = new Rect(0,0, Amount, 1f);
			mFill = GameCommon.SubRect(Position, mFillSubset);
		}

		private Rect mFill;
		private Rect mFillSubset;
		 
		/// <summary>
		/// The drawable is fetched again on every Update with the current Position, so size changes
		/// are picked up before UpdateFill recomputes mFill.
		/// </summary>
		protected override void Update ()
		{			
			base.Update ();
			if(mDrawableName == null)
			{
				mDrawable = null;
			}
			else
			{
				mDrawable = Game.ResourceManager.GetHorizontalStrechDrawable(mDrawableName, Position, 0.45f, false);
			}
			
			if(mDrawableName == null)
			{
				mDrawable = null;
			}
			else
			{
				mDrawable = Game.ResourceManager.GetHorizontalStrechDrawable(mDrawableName, Position, 0.45f, false);
			}
			
			UpdateFill();
		}
		public override string GUIType {
			get {
				return "progressBar";
			}
		}
	}
}
