namespace AssemblyCSharp
{
	// Progress at a constant speed.
	public class GUILinearInterpolator : GUIInterpolatorBase
	{
		public GUILinearInterpolator(float time) : base(time)
		{
		}

		protected override double Ease(double t)
		{
			return t;
		}
	}
}
