namespace AssemblyCSharp
{
	// Fades a component in (alpha 0 to 1) or out (1 to 0).
	public class GUIAlphaAnimation : GUIComponentAnimation
	{
		private readonly bool mFadeIn;

		public GUIAlphaAnimation(IGameInterpolator interpolator, bool fadeIn) : base(interpolator)
		{
			mFadeIn = fadeIn;
		}

		protected override void Apply(GUIComponent comp, float amount)
		{
			comp.Alpha = mFadeIn ? amount : 1f - amount;
		}
	}
}
