using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	// The global timer pump: actions scheduled to run once some seconds have passed, run on the main thread
	// by UpdateAll, which GameBase calls every frame between StartAll and EndAll.
	public static class MiniTimer
	{
		private class Entry
		{
			public float Due;
			public Action Elapsed;
		}

		private static readonly List<Entry> sTimers = new List<Entry>();
		private static bool sRunning;

		public static void StartAll()
		{
			sRunning = true;
		}

		public static void Schedule(float seconds, Action elapsed)
		{
			sTimers.Add(new Entry { Due = Time.realtimeSinceStartup + seconds, Elapsed = elapsed });
		}

		public static void UpdateAll()
		{
			if (!sRunning)
			{
				return;
			}

			float now = Time.realtimeSinceStartup;
			List<Entry> due = sTimers.FindAll(e => e.Due <= now);
			if (due.Count == 0)
			{
				return;
			}
			sTimers.RemoveAll(e => e.Due <= now);
			foreach (Entry e in due)
			{
				e.Elapsed();
			}
		}

		public static void EndAll()
		{
			sRunning = false;
			sTimers.Clear();
		}
	}
}
