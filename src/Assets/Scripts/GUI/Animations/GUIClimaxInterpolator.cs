namespace AssemblyCSharp
{
	// Speeds up to the middle, then slows down to the end.
	public class GUIClimaxInterpolator : GUIInterpolatorBase
	{
		public GUIClimaxInterpolator(float time) : base(time)
		{
		}

		protected override double Ease(double t)
		{
			return t * t * (3d - 2d * t);
		}
	}
}
