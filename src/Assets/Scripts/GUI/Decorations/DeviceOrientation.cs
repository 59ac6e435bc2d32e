/*
 * Defines two orientation values, Landscape and Portrait, in the project namespace.
 */
namespace AssemblyCSharp
{
	public enum DeviceOrientation {
		Landscape, Portrait
	}
}
