namespace AssemblyCSharp
{
	/// <summary>
	/// Gender as chosen in GUIGenderSelectLayout (the index of its radio item).
	/// </summary>
	public enum AppPlatformGenderList
	{
		/// <summary>
		/// Values are the radio item indices, so the order must match the layout.
		/// </summary>
		Male = 0,
		Female = 1
	}
}
