/*
 * Declares a single method that enables or disables a GUI element.
 */
namespace AssemblyCSharp
{
	public interface IGUIDisable  {
		void SetEnabled( bool enabled );
	}
}
