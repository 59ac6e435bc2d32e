/*
 * Draws a vertical scroll bar with a thumb whose size shows the visible share of the content and
 * whose position follows ScrollAmount. OnLayout loads both drawables and then computes the thumb
 * rect, which OnGUI reuses.
 */
using UnityEngine;

namespace AssemblyCSharp {
	public class GUIVerticalScrollBar : GUIScrollBar {
		
		public GUIVerticalScrollBar(PrivotiaApplicationBase game, string name, string scrollBar, string scrollThumb) : base(game, name) {
			this.BarDrawableName = scrollBar;
			this.ThumbDrawableName = scrollThumb;
		}
		
		public override float ScrollAmount {
			get {
				return base.ScrollAmount;
			}
			set {
				// Amounts outside 0 to 1 are clamped, and the thumb rect is rebuilt right away.
				base.ScrollAmount = Mathf.Clamp(value, 0, 1);
				Recalculate();
			}
		}
		
		Rect mThumbRect;
		
		/// <summary>
		/// The thumb height is Position.height divided by ScrollTotal, with totals below 1 treated
		/// as 1. For example, a height of 200 and a total of 4 give a thumb of 50, and ScrollAmount
		/// 0.5 puts its top 75 below yMin.
		/// </summary>
		void Recalculate () {
			float total = this.ScrollTotal ;
			if (total < 1f ) {
				total = 1f;
			}
			float thumbAmmount = 1.0f / total;
			thumbAmmount *= Position.height;
			// The thumb never gets shorter than its drawable's own height.
			if (mThumb != null && thumbAmmount < mThumb.Height) {
				thumbAmmount = mThumb.Height;
			}
			mThumbRect = new Rect(Position.x, 0f, Position.width, thumbAmmount);
			mThumbRect.y = Mathf.Lerp(Position.yMin, Position.yMax - thumbAmmount, ScrollAmount);
			
		}

		protected override void OnGUI ()
		{
			if (mBar != null) {
				mBar.Draw(this.Position);
			}
			
			if (mThumb != null) {
				mThumb.Draw(mThumbRect);
			}
		}

		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			if (this.BarDrawableName == null) {
				mBar = null;
			} else {
				mBar = Game.ResourceManager.GetVecrticalStrechDrawable(BarDrawableName, new Rect(0f, 0f, 0f, 0f), 0.45f);
			}
			if (this.ThumbDrawableName == null) {
				mThumb = null;
			} else {
				mThumb = Game.ResourceManager.GetVecrticalStrechDrawable(ThumbDrawableName, new Rect(0f, 0f, 0f, 0f), 0.45f);
			}
			
			Recalculate();
		}

		public override string GUIType {
			get {
				return "verticalScroll";
			}
		}
	}
}
