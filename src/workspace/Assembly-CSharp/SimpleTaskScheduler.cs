/*
 * Runs delayed callbacks inside Update, on whichever thread calls it. A Stopwatch started in the
 * constructor gives each task a due time in milliseconds. Tasks are kept unsorted in a list, and
 * mMinimum indexes the earliest one, or is -1 when none are left.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace AssemblyCSharp {
    public class SimpleTaskSchdueler : ITaskSchdueler {
        private class Entry  {
            public Action<object> task;
            public object state;
        }

        private Stopwatch mWatch;

        private List<KeyValuePair<long, Entry>> mTasks = new List<KeyValuePair<long, Entry>>();

        /// <summary>
        /// -1 means there are no tasks; otherwise this is the index of the task with the smallest
        /// due time.
        /// </summary>
        private int mMinimum = -1;

        public SimpleTaskSchdueler() {
            this.mWatch = new Stopwatch();
            this.mWatch.Start();
        }

        /// <summary>
        /// Linear scan returning the index of the earliest due time, the first one on ties, or -1
        /// for an empty list.
        /// </summary>
        private int GetMinimum() {
            long min = long.MaxValue;
            int index = -1;
            for (int i = 0; i < this.mTasks.Count; i++) {
                long time = this.mTasks[i].Key;
                if (time < min) {
                    min = time;
                    index = i;
                }
            }
            return index;
        }

        /// <summary>
        /// A 500 ms delay scheduled when the watch reads 1000 gets due time 1500. A null action is
        /// dropped. The new task becomes the minimum only if it is strictly earlier, so on ties the
        /// older task stays first.
        /// </summary>
        public void ScheduelTask(TimeSpan time, Action<object> action, object state) {
            if (action == null) {
                return;
            }
            long hitTime = this.mWatch.ElapsedMilliseconds + (long)time.TotalMilliseconds;
            Entry e = new Entry();
            e.task = action;
            e.state = state;

            KeyValuePair<long, Entry> p = new KeyValuePair<long, Entry>(hitTime, e);
            this.mTasks.Add(p);
            if (this.mMinimum < 0 || this.mTasks[this.mMinimum].Key > hitTime) {
                this.mMinimum = this.mTasks.Count - 1;
            }
        }

        /// <summary>
        /// Runs at most ten due tasks per call, and a task runs only once the watch has passed its
        /// due time. A task that has run is removed by moving the last entry into its slot, which
        /// keeps the list unsorted. The minimum is then found again by scanning.
        /// </summary>
        public void Update() {
            for (int i = 10; i > 0; i--) {
                if (this.mMinimum == -1) {
                    return;
                }

                long time = this.mWatch.ElapsedMilliseconds;
                if (this.mTasks[this.mMinimum].Key < time) {
                    int move = this.mTasks.Count - 1;
                    Entry entry = this.mTasks[this.mMinimum].Value;
                    entry.task(entry.state);


                    this.mTasks[this.mMinimum] = this.mTasks[move];
                    this.mTasks.RemoveAt(move);
                    this.mMinimum = this.GetMinimum(); 
                    
                }
            }
        }
    }
}
