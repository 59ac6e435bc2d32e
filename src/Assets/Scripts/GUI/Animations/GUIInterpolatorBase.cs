using System;

namespace AssemblyCSharp
{
	// Turns the seconds passed since an animation started into its progress: 0 at the start, 1 once Time seconds have passed.
	public abstract class GUIInterpolatorBase : IGameInterpolator
	{
		protected GUIInterpolatorBase(float time)
		{
			Time = time;
		}

		public float Time { get; private set; }

		public double Interpolate(double time)
		{
			if (HasEnded(time))
			{
				return Ease(1d);
			}
			return Ease(Math.Max(0d, time / Time));
		}

		public bool HasEnded(double time)
		{
			return time >= Time;
		}

		// The progress for t, the part of the time passed (0..1).
		protected abstract double Ease(double t);
	}
}
