/*
 * Declares applying an AppGUIStyle to an implementing GUI object.
 */
namespace AssemblyCSharp
{
	public interface IGUIStyleable  {
		void ApplyStyle(AppGUIStyle style);
	}
}
