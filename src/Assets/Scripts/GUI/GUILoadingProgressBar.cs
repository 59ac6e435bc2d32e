/*
 * Draws a row of Count segments, each a background image with a fill or empty icon centered
 * inside. Every segment covers an equal slice of the 0..1 Amount range: passed segments draw full,
 * unreached ones draw empty, and the segment containing Amount draws empty plus a partial fill.
 * AdanceTo resets Amount to 0, orders segments left to right, and lets Update ease toward the
 * target; setting Amount directly cancels the easing. The drawables are fetched in OnLayout, so
 * nothing paints before the first layout.
 */
using System;

using UnityEngine;

namespace AssemblyCSharp
{
	public class GUILoadingProgressBar : GUILayoutPanel
	{
		struct LoadingProgressBarRect
		{
			public Rect Position;
			public float MinAmount;
			public float MaxAmount;
		}

		private float mAmount;
		private LoadingProgressBarRect[] mRects;
		private Rect[] mBgRects;

		private IGameDrawable mFill;
		private IGameDrawable mEmpty;
		private IGameDrawable mBg;
		private int mCount;
		private float? mAdvanceTarget;
		/// <summary>
		/// When false (the default), amount ranges are assigned right to left. AdanceTo sets it to
		/// true, and nothing here resets it.
		/// </summary>
		private bool mAddToAmount;

		public float Amount { 
			get { return mAmount;} 
			set 
			{ 
				mAmount = value;
				mAdvanceTarget = null;
			} 
		}

		public int Count 
		{ 
			get { return mCount;} 
			set 
			{ 
				mCount = value; 
				// Changing Count rebuilds both arrays, even before any drawables exist.
				CalculateRects();
			} 
		}

		public GUILoadingProgressBar(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Languages)
		{

		}

		public void AdanceTo(float target)
		{
			mAmount = 0;
			mAddToAmount = true;
			CalculateRects();
			mAdvanceTarget = target;
		}


		public override void OnLayout(Rect newPosition)
		{
			base.OnLayout(newPosition);
			mFill = Game.ResourceManager.GetDrawable(Game.Resources.SpriteSheetCommon.Unity_Loader_Full.Name, newPosition);
			mEmpty = Game.ResourceManager.GetDrawable(Game.Resources.SpriteSheetCommon.Unity_Loader_Empty.Name, newPosition);
			mBg = Game.ResourceManager.GetDrawable(Game.Resources.SpriteSheetCommon.Unity_Loader_Gradient.Name, newPosition);
			CalculateRects();
		}

		protected override void Update()
		{
			base.Update();

			if (mAdvanceTarget != null)
			{
				// Lerp with Time.deltaTime as the fraction moves a deltaTime share of the
				// remaining gap each frame, about 1.7% at 60 fps. Easing stops once the gap is
				// under 0.01.
				mAmount = Mathf.Lerp(mAmount, mAdvanceTarget.Value, Time.deltaTime);
				if (Math.Abs(mAmount - mAdvanceTarget.Value) < 0.01f)
					mAdvanceTarget = null;
			}
		}

		private void CalculateRects()
		{
			// The arrays are replaced before the early return, so they always have Count elements.
			mRects = new LoadingProgressBarRect[Count];
			mBgRects = new Rect[Count];

			if (mFill == null || mBg == null)
				return;

			// Segment width follows the background's aspect ratio at the panel height; the same
			// scale factor is applied to the fill size.
			float width = GameCommon.GetWidthProportionalStrech(Position.height, mBg);
			float height = Position.height;

			float emptyMultiWidth = width / mBg.Width;

			float fillWidth = mFill.Width * emptyMultiWidth;
			float fillHeight = mFill.Height * emptyMultiWidth;

			for (int i = 0; i < mRects.Length; i++)
			{
				// With Count 4 and a width of 200, segments start at x offsets 0, 50, 100 and 150.
				// Each segment's width comes from the background aspect, not from width divided by
				// Count.
				mBgRects[i].x = Position.x + (float)i / mCount * Position.width;
				mBgRects[i].y = Position.y;
				mBgRects[i].width = width;
				mBgRects[i].height = height;

				mRects[i].Position = mBgRects[i];
				mRects[i].Position.width = fillWidth;
				mRects[i].Position.height = fillHeight;
				mRects[i].Position.center = mBgRects[i].center;

				// With Count 4 and mAddToAmount set, segment 0 covers 0..0.25; otherwise the
				// rightmost segment covers 0..0.25.
				if (mAddToAmount)
				{
					mRects[i].MinAmount = (float)i / mCount;
					mRects[i].MaxAmount = (float)(i + 1) / mCount;
				}
				else
				{
					mRects[mRects.Length - i - 1].MinAmount = (float)i / mCount;
					mRects[mRects.Length - i - 1].MaxAmount = (float)(i + 1) / mCount;
				}
			}
		}

		private void Paint()
		{
			if (mFill == null || mEmpty == null || mBg == null)
				return;

			for (int i = 0; i < mRects.Length; i++)
			{
				mBg.Draw(mBgRects[i]);
			}

			for (int i = 0; i < mRects.Length; i++)
			{
				// An Amount exactly equal to MaxAmount falls through to the partial branch with
				// percent 1.
				if (mAmount > mRects[i].MaxAmount)
				{
					mFill.Draw(mRects[i].Position);
				}
				else if (mAmount < mRects[i].MinAmount)
				{
					mEmpty.Draw(mRects[i].Position);
				}
				else
				{
					mEmpty.Draw(mRects[i].Position);

					// For example, with Min 0.25, Max 0.5 and Amount 0.3, percent is 0.2. The fill
					// uses a sub-rect whose top starts at 1 - percent and whose height is percent.
					float percent = (Amount - mRects[i].MinAmount) / (mRects[i].MaxAmount - mRects[i].MinAmount);

					Rect rRect = new Rect(0, 0, 1f, percent);
					Rect rTRect = new Rect(0, 1f - percent, 1f, percent);
					Rect rRealTRect = GameCommon.SubRect(mRects[i].Position, rTRect);
					mFill.DrawSubset(rRealTRect, rRect);
				}
			}
		}
		#region IGUIItem implementation

		protected override void OnGUI()
		{
			base.OnGUI();
			Paint();
		}
		#endregion

		public override bool ProccessEvent(EventType type)
		{
			// The bar only handles Repaint events.
			return type == EventType.Repaint;
		}
	}
}
