using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// Changes a component over time: the interpolator turns the seconds passed since Start into the progress (0..1)
	// that Apply shows; once the interpolator has ended the animation stops at its end state and raises OnStop.
	public abstract class GUIComponentAnimation
	{
		private float mStartTime;

		protected GUIComponentAnimation(IGameInterpolator interpolator)
		{
			Interpolator = interpolator;
		}

		public event EventHandler OnStop;

		public IGameInterpolator Interpolator { get; private set; }

		public bool IsPlaying { get; private set; }

		public void Start(GUIComponent comp)
		{
			mStartTime = Time.realtimeSinceStartup;
			IsPlaying = true;
			Begin(comp);
		}

		public void Update(GUIComponent comp)
		{
			if (!IsPlaying)
			{
				return;
			}

			double passed = Time.realtimeSinceStartup - mStartTime;
			if (Interpolator.HasEnded(passed))
			{
				Stop(comp);
				return;
			}
			Apply(comp, (float)Interpolator.Interpolate(passed));
		}

		public void Stop(GUIComponent comp)
		{
			if (!IsPlaying)
			{
				return;
			}

			IsPlaying = false;
			End(comp);
			if (OnStop != null)
			{
				OnStop(this, EventArgs.Empty);
			}
		}

		protected virtual void Begin(GUIComponent comp)
		{
			Apply(comp, 0f);
		}

		protected abstract void Apply(GUIComponent comp, float amount);

		protected virtual void End(GUIComponent comp)
		{
			Apply(comp, 1f);
		}
	}
}
