namespace AssemblyCSharp
{
	/// <summary>
	/// I gui defaultsizeable.
	/// </summary>
	public interface IGUIDefaultSizeable  {
		int DefaultSizeX{ get; }
		int DefaultSizeY{ get; }
	}
}
