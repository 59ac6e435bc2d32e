/*
 * Defers callbacks to the update loop. Post queues each callback with its state, and each Update
 * dequeues a limited number of them and runs them in order on the thread that calls Update. The
 * executer comes from the subclass's GetThreadExecuter, which runs on first access and is then
 * cached.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
    public abstract class ThreadedConnection : AbstractConnectionBase
    {
        private class TaskInfo
        {
            public Action<object> callback;
            public object State;
        }

        private IThreadExecuter mExecuter;

        public abstract IThreadExecuter GetThreadExecuter();
        private ConcurrentQueue<TaskInfo> mToInvoke = new ConcurrentQueue<TaskInfo>();
        public ThreadedConnection() : base()
        {

        }
        protected void Post(Action<object> callback, object state)
        {

            TaskInfo ti = new TaskInfo();
            ti.callback = callback;
            ti.State = state;
            // Nothing runs now; the callback waits until a later Update.
            mToInvoke.Enqueue(ti);


        }

        protected IThreadExecuter Executer
        {
            get
            {
                if (mExecuter == null)
                {
                    mExecuter = GetThreadExecuter();
                }
                return mExecuter;
            }
        }

        public override void Update()
        {
            // The counter is tested while it is between 10 and 0 inclusive, so at most eleven
            // callbacks run per Update. Any others stay queued for the next call.
            int maxTasksPerFrame = 10;

            TaskInfo info = null;
            while (maxTasksPerFrame >= 0 && mToInvoke.TryDequeue(out info))
            {
                maxTasksPerFrame--;

                // A queued null callback is dequeued and dropped, but it still uses up one of the
                // per-call slots.
                if (info.callback != null)
                {
                    info.callback(info.State);
                }
            }

        }

    }
}
