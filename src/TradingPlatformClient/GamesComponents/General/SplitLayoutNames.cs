namespace AssemblyCSharp
{
	/// <summary>
	/// Split layouts of a platform container (GUISplitPlatformContainer): the right-hand layout shows
	/// one asset beside the side panel; the value is the number of assets the container holds.
	/// </summary>
	public static class SplitLayoutNames
	{
		public const int Right = 1;
	}
}
