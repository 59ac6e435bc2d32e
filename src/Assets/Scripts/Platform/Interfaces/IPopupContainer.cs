/*
 * Exposes a GUIPopupController through a read-only Controller property.
 */
namespace AssemblyCSharp
{
	public interface IPopupContainer
	{
		GUIPopupController Controller { get; }
	}
}
