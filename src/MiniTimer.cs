namespace AssemblyCSharp
{
	// The global timer pump: GameBase starts it, runs it every frame between StartAll and EndAll, and ends it.
	// Nothing in the program schedules a timer on it, so a frame has nothing to run.
	public static class MiniTimer
	{
		public static void StartAll()
		{
		}

		public static void UpdateAll()
		{
		}

		public static void EndAll()
		{
		}
	}
}
