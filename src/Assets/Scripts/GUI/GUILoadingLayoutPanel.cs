/*
 * Extends the background panel with a centered loading animation and a way to switch its children
 * between hidden (loading) and shown (data) states. The animation is not added as a child, so the
 * panel positions, updates and draws it itself in OnLayout, Update and OnGUI. The background child
 * is toggled along with the others only when includeBg was true.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUILoadingLayoutPanel : GUIBackgroundLayoutPanel
	{
		protected bool mIsAnimating;
		protected bool mIsDataMode;
		protected GUILoadingAnimation mLoadingAnim;
		private bool mClipSet;

		private bool mIncludeBackground;
		
        public GUILoadingLayoutPanel(PrivotiaApplicationBase app, string name, string layoutName, string backgroundName, bool horizStretch, bool vertStretch, bool includeBg)
            : base(app, name, layoutName, backgroundName, horizStretch, vertStretch)
		{
			mLoadingAnim = new GUILoadingAnimation(Game, "Fill", Game.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name);
			mLoadingAnim.Visible = false;

            mIncludeBackground = includeBg;
        }
		
		public override void OnLayout(Rect newPosition)
		{
			base.OnLayout(newPosition);

			mLoadingAnim.RequestLayout();

			// The spinner's default size is scaled through AdjustDimention and centered in the new
			// position. Resetting mClipSet makes the next OnGUI capture the clip rect again.
			float width = Game.ResourceManager.AdjustDimention(mLoadingAnim.DefaultSizeX);
			float height = Game.ResourceManager.AdjustDimention(mLoadingAnim.DefaultSizeY);

			Rect rect = new Rect(0, 0, width, height);
			rect.center = newPosition.center;
			mLoadingAnim.Position = rect;
			mClipSet = false;
		}

		protected override void Update()
		{
			base.Update();
			mLoadingAnim.DoUpdate();
		}
		
		protected override void OnGUI()
		{
			base.OnGUI();

			mLoadingAnim.DoGUI();

			// The clip rect is captured once after each layout, on the first OnGUI pass, and only
			// when GUIScrollList.CurrentClipRect is non-null.
			if (!mClipSet)
			{
				mClipSet = true;
				if (GUIScrollList.CurrentClipRect != null)
					mLoadingAnim.QuickClip = GUIScrollList.CurrentClipRect;
			}
		}
		
		public void EnterLoadingMode(bool makeChildrenVisible)
		{
			mIsAnimating = true;

			// Passing true hides the children, because true is forwarded as visible = false.
			if (makeChildrenVisible)
				SetChildrenVisible(false);
		}
		
		public void EnterDataMode(bool makeChildrenVisible)
		{
			mIsAnimating = false;
			mLoadingAnim.Visible = false;

			if (makeChildrenVisible)
			{
				SetChildrenVisible(true);
			}
		}
		
		private void SetChildrenVisible(bool enable)
		{
			foreach (GUIComponent component in Children)
			{
				// The background is skipped unless the panel was built with includeBg.
				if (component == Background)
				{
					if (mIncludeBackground)
						component.Visible = enable;
				}
				else
					component.Visible = enable;
			}
		}
	}
}
