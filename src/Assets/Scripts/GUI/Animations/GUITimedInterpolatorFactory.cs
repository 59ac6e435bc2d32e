/*
 * Builds the interpolator that a GUIInterpolatorInfo names, lasting info.Time seconds. Linear,
 * Climax and BounceOut have their own classes. The other kinds wrap an easing function in the
 * nested Eased class, so the timing and the end check stay in GUIInterpolatorBase. A null info
 * falls back to a new GUIInterpolatorInfo, which is linear over 0.3 seconds.
 */
using System;

namespace AssemblyCSharp
{
	// Makes the interpolator a GUIInterpolatorInfo names, lasting its Time.
	public class GUITimedInterpolatorFactory
	{
		public GUIInterpolatorBase Create(GUIInterpolatorInfo info)
		{
			if (info == null)
			{
				// Defaults come from the field initializers: Linear and 0.3 seconds.
				info = new GUIInterpolatorInfo();
			}

			switch (info.Type)
			{
			case GUIInterpolator.Linear:
				return new GUILinearInterpolator(info.Time);
			case GUIInterpolator.Climax:
				return new GUIClimaxInterpolator(info.Time);
			case GUIInterpolator.BounceOut:
				return new GUIBounceOutInterpolator(info.Time);
			case GUIInterpolator.BounceIn:
				// BounceIn mirrors the bounce in time and value. At t=0 it gives 1 - Bounce(1) = 1
				// - 1 = 0, and at t=1 it gives 1 - Bounce(0) = 1.
				return new Eased(info.Time, t => 1d - GUIBounceOutInterpolator.Bounce(1d - t));
			case GUIInterpolator.ElasticOut:
				return new Eased(info.Time, ElasticOut);
			case GUIInterpolator.ElasticInOut:
				return new Eased(info.Time, ElasticInOut);
			}
			// A GUIInterpolator value with no case above ends here, so a new kind needs its own
			// case.
			throw new NotSupportedException(info.Type.ToString());
		}

		// Overshoots the end and swings around it, settling there.
		private static double ElasticOut(double t)
		{
			// The ends are pinned to exactly 0 and 1, because the formula at t=1 gives 1 plus a
			// small 2^-10 term rather than exactly 1.
			if (t <= 0d || t >= 1d)
			{
				return t <= 0d ? 0d : 1d;
			}
			return Math.Pow(2d, -10d * t) * Math.Sin((t * 10d - 0.75d) * (2d * Math.PI / 3d)) + 1d;
		}

		// Swings around the start, then around the end.
		private static double ElasticInOut(double t)
		{
			if (t <= 0d || t >= 1d)
			{
				return t <= 0d ? 0d : 1d;
			}
			double c = 2d * Math.PI / 4.5d;
			if (t < 0.5d)
			{
				return -(Math.Pow(2d, 20d * t - 10d) * Math.Sin((20d * t - 11.125d) * c)) / 2d;
			}
			return Math.Pow(2d, -20d * t + 10d) * Math.Sin((20d * t - 11.125d) * c) / 2d + 1d;
		}

		/// <summary>
		/// Adapts a plain easing function to GUIInterpolatorBase.
		/// </summary>
		private class Eased : GUIInterpolatorBase
		{
			private readonly Func<double, double> mEase;

			public Eased(float time, Func<double, double> ease) : base(time)
			{
				mEase = ease;
			}

			protected override double Ease(double t)
			{
				return mEase(t);
			}
		}
	}
}
