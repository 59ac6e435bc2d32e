/*
 * Queues a task with its state; ThreadPoolExecuter uses the thread pool.
 */
using System;

namespace AssemblyCSharp
{
	public interface IThreadExecuter
	{
		void EnqueueItem(Action<object> task, object state);
	}
}
