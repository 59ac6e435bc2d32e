/*
 * Exposes one nullable decimal rate for any implementing type to report.
 */
namespace AssemblyCSharp
{
	public interface ICurrentRate {
		decimal? CurrentRate { get; }
	}
}
