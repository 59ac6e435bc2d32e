/*
 * Decides, from a position and the current rate, whether the position can be sold.
 */
namespace AssemblyCSharp
{
	public interface ISellable
	{
		bool CanSell(AppPlatformPositionBase position, decimal currentRate);
	}
}
