/*
 * A scheduler of callbacks: ScheduelTask takes a delay, an action and a state object meant for
 * that action.
 */
using System;

namespace AssemblyCSharp
{
	public interface ITaskSchdueler
	{
		void ScheduelTask(TimeSpan time, Action<object> task, object state);
		void Update();
	}
}
