namespace AssemblyCSharp
{
	// Turns a component from one angle to another (degrees), around its center.
	public class GUIRotateAnimation : GUIComponentAnimation
	{
		private readonly float mFrom;
		private readonly float mTo;

		public GUIRotateAnimation(float from, float to, IGameInterpolator interpolator) : base(interpolator)
		{
			mFrom = from;
			mTo = to;
		}

		protected override void Apply(GUIComponent comp, float amount)
		{
			comp.Rotation = mFrom + (mTo - mFrom) * amount;
		}
	}
}
