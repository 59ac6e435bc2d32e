/*
 * A contract for elements whose width is derived from a given height.
 */
namespace AssemblyCSharp
{
	public interface IWidthMeasurable
	{
		float MeasureWidth(float height);
	}
}
