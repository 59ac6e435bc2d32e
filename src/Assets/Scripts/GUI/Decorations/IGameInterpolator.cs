/*
 * Maps a time to an interpolated value and reports when the interpolation has ended.
 */
namespace AssemblyCSharp
{
	public interface IGameInterpolator
	{
		double Interpolate(double time);
		bool HasEnded(double time);
	}
}
