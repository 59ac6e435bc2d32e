/// <summary>
/// Distinguishes File from Directory selection for a file browser and is declared in the global
/// namespace.
/// </summary>
public enum FileBrowserType
{
	File,
	Directory
}
