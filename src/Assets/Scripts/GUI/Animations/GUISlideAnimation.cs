using UnityEngine;

namespace AssemblyCSharp
{
	// Slides a component in from an offset (pixels) to its place, or back out to that offset; out of sight at the end
	// of the way back (alpha 0), as a popup that has gone.
	public class GUISlideAnimation : GUIComponentAnimation
	{
		private readonly Vector2 mOffset;
		private readonly bool mBack;

		public GUISlideAnimation(IGameInterpolator interpolator, Vector2 offset, bool back) : base(interpolator)
		{
			mOffset = offset;
			mBack = back;
		}

		protected override void Begin(GUIComponent comp)
		{
			if (!mBack)
			{
				comp.Alpha = 1f;
			}
			Apply(comp, 0f);
		}

		protected override void Apply(GUIComponent comp, float amount)
		{
			float away = mBack ? amount : 1f - amount;
			comp.Transform = Matrix4x4.TRS(new Vector3(mOffset.x * away, mOffset.y * away, 0f), Quaternion.identity, new Vector3(1f, 1f, 1f));
		}

		protected override void End(GUIComponent comp)
		{
			comp.Transform = Matrix4x4.identity;
			if (mBack)
			{
				comp.Alpha = 0f;
			}
		}
	}
}
