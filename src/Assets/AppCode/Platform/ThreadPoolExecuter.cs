using System;
using System.Threading;

namespace AssemblyCSharp
{
	// Runs the connection's tasks (JSON parsing) on the thread pool, off the main thread.
	public class ThreadPoolExecuter : IThreadExecuter
	{
		public void EnqueueItem(Action<object> task, object state)
		{
			ThreadPool.QueueUserWorkItem(delegate(object s)
			{
				try
				{
					task(s);
				}
				catch (Exception e)
				{
					GameLogger.ErrorLog("task error " + e);
				}
			}, state);
		}
	}
}
