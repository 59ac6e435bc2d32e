namespace AssemblyCSharp
{
	// Reaches the end and bounces back from it, less each time, as a dropped ball.
	public class GUIBounceOutInterpolator : GUIInterpolatorBase
	{
		public GUIBounceOutInterpolator(float time) : base(time)
		{
		}

		protected override double Ease(double t)
		{
			return Bounce(t);
		}

		public static double Bounce(double t)
		{
			if (t < 1d / 2.75d)
			{
				return 7.5625d * t * t;
			}
			if (t < 2d / 2.75d)
			{
				t -= 1.5d / 2.75d;
				return 7.5625d * t * t + 0.75d;
			}
			if (t < 2.5d / 2.75d)
			{
				t -= 2.25d / 2.75d;
				return 7.5625d * t * t + 0.9375d;
			}
			t -= 2.625d / 2.75d;
			return 7.5625d * t * t + 0.984375d;
		}
	}
}
